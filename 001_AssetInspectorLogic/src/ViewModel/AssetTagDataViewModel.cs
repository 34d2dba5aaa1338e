/*
 * Serializable tag record carried in AssetDataViewModel.TagList; all three properties are data
 * members.
 */
using System.Runtime.Serialization;

namespace AssetInspector.Logic.ViewModel
{
    [DataContract]
    public class AssetTagDataViewModel
    {
        #region Properties
        [DataMember]
        public string TagID { get; set; }
        [DataMember]
        public string TID { get; set; }
        [DataMember]
        public int TagTypeID { get; set; }
        #endregion
    }
}
