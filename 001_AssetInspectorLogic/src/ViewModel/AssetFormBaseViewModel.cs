/*
 * Serializable base form data: a numeric ID, a code and a title. FormID and FormCode share the
 * "TransferLocationFormID" display label, and each property is a DataMember so data-contract
 * serializers include it.
 */
namespace AssetInspector.Logic.ViewModel
{
    using AssetInspector.Resuorces.Lookup;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;

    [DataContract]
    public class AssetFormBaseViewModel
    {
        [DataMember]
        [Display(Name = "TransferLocationFormID", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public int FormID { get; set; }

        [DataMember]
        [Display(Name = "TransferLocationFormID", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public string FormCode { get; set; }

        [DataMember]
        [Display(Name = "Title", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string FormTitle { get; set; }





    }
}
