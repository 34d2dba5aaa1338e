/*
 * Serializable custom field value carried in AssetDataViewModel.CustomFieldsValue, with two title
 * variants. All six properties are data members, and LastUpdatedTime defaults to DateTime.MinValue
 * when never set.
 */
using System;
using System.Runtime.Serialization;

namespace AssetInspector.Logic.ViewModel
{
    [DataContract]
    public class CustomFieldValueDataViewModel
    {
        #region Properties
        [DataMember]
        public int FieldValueId { get; set; }
        [DataMember]
        public int FieldId { get; set; }
        [DataMember]
        public string FieldTitleAr { get; set; }
        [DataMember]
        public string FieldTitleEn { get; set; }
        [DataMember]
        public string FieldValue { get; set; }
        [DataMember]
        public DateTime LastUpdatedTime { get; set; }
        #endregion
    }
}
