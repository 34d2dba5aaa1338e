/*
 * Shared audit fields and outcome messages for view models. Because of [DataContract], only the
 * [DataMember] properties are serialized. The computed LastUpdateDate is therefore left out of
 * serialization.
 */
namespace AssetInspector.Logic.ViewModel
{
    using AssetInspector.Resuorces.Common;

    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract]
    public class BaseViewModel
    {
        [DataMember]
        [Display(Name = "AddedBy", ResourceType = typeof(ResCommon))]
        public string AddedBy { get; set; }
        [DataMember]
        [Display(Name = "UpdatedBy", ResourceType = typeof(ResCommon))]
        public string UpdatedBy { get; set; }
        [Display(Name = "UpdatedDate", ResourceType = typeof(ResCommon))]
        public string LastUpdateDate { get { return this.LastUpdateDateValue == null ? AddedDate : this.LastUpdateDateValue.Value.ToString(ResCommon.Dateformat); } }
        [DataMember]
        public DateTime? LastUpdateDateValue { get; set; }
        [DataMember]
        [Display(Name = "AddDate", ResourceType = typeof(ResCommon))]
        public string AddedDate { get; set; }
        [DataMember]
        public string SuccesMsg { get; set; }
        [DataMember]
        public string ErrorMsg { get; set; }
    }
}
