/*
 * Serializable asset record for a DataContractSerializer-style boundary. Every property carries
 * [DataMember], so all of them travel with the object. Tags and custom field values ride along as
 * nested lists of AssetTagDataViewModel and CustomFieldValueDataViewModel. The class holds data
 * only and has no logic.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace AssetInspector.Logic.ViewModel
{
    /// <summary>
    /// Under [DataContract], only members marked [DataMember] are serialized, so a new property
    /// added without the attribute is silently left out of the payload.
    /// </summary>
    [DataContract]
    public class AssetDataViewModel
    {
        #region Properties
        [DataMember]
        public int AssetID { get; set; }
        [DataMember]
        public string AssetName { get; set; }
        [DataMember]
        public decimal Weight { get; set; }
        [DataMember]
        public decimal Price { get; set; }
        [DataMember]
        public int? FormID { get; set; }
        [DataMember]
        public int ClassID { get; set; }
        [DataMember]
        public int LocationID { get; set; }
        [DataMember]
        public string ManufactureSN { get; set; }
        [DataMember]
        public int AssetStateID { get; set; }
        [DataMember]
        public int WeightUnitID { get; set; }
        [DataMember]
        public int AssetUnitID { get; set; }
        [DataMember]
        public int? GurdianShipID { get; set; }
        [DataMember]
        public double Quantity { get; set; }
        [DataMember]
        public bool IsContainer { get; set; }
        [DataMember]
        public int AssetCode { get; set; }
        [DataMember]
        public string AssetGroupCode { get; set; }
        [DataMember]
        public decimal? OriginalPrice { get; set; }
        [DataMember]
        public decimal? CostPrice { get; set; }
        [DataMember]
        public decimal? SalePrice { get; set; }
        [DataMember]
        public decimal? ExtraUnitCost { get; set; }
        [DataMember]
        public decimal? ProfitUnitAmount { get; set; }
        [DataMember]
        public string AssetPhoto { get; set; }
        /// <summary>
        /// Neither list has an initializer, so each stays null unless it is assigned or filled
        /// during deserialization.
        /// </summary>
        [DataMember]
        public List<AssetTagDataViewModel> TagList { get; set; }
        [DataMember]
        public List<CustomFieldValueDataViewModel> CustomFieldsValue { get; set; }
        [DataMember]
        public bool IsRecieved { get; set; }
        [DataMember]
        public bool IsPennding { get; set; }
        #endregion
    }
}
