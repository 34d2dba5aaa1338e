/*
 * Edit record for one asset within an asset form. The New-prefixed properties carry replacement
 * values and almost all of them are nullable, and the record also holds photo fields. It is tied
 * to its form by AssetFormID and to an AssetTransactionLog row by AssetTransactionID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormEditAssetItem
    {
        public int AssetFormEditAssetItemID { get; set; }
        public int AssetFormID { get; set; }
        [ForeignKey("AssetFormID")]
        public virtual AssetForm AssetForm { get; set; }
        public int AssetID { get; set; }
        public string AssetPhoto { get; set; }
        public int AssetTransactionID { get; set; }
        [ForeignKey("AssetTransactionID")]
        public virtual AssetTransactionLog AssetTransactionLog { get; set; }
        /// <summary>
        /// These are three-state flags: null is stored as a value distinct from false.
        /// </summary>
        public bool? IsContainerNew { get; set; }
        public bool? IsDepreciableNew { get; set; }
        public bool? IsTrackableNew { get; set; }
        public string NewAssetGroupCode { get; set; }
        public string NewAssetName { get; set; }
        public int? NewClassID { get; set; }
        public int? NewColorID { get; set; }
        public decimal? NewCostPrice { get; set; }
        public decimal? NewExtraUnitCost { get; set; }
        public int? NewPlanID { get; set; }
        public decimal? NewPrice { get; set; }
        public decimal? NewProfitUnitAmount { get; set; }
        /// <summary>
        /// NewQuanitiy is a double, matching the double Quantity on AssetTransactionLog, while the
        /// price fields are decimal.
        /// </summary>
        public double? NewQuanitiy { get; set; }
        public string NewReferenceNo { get; set; }
        public decimal? NewSalePrice { get; set; }
        public string NewSerialNo { get; set; }
        public int? NewStateID { get; set; }
        public int? NewUnitID { get; set; }
        public decimal? NewWeight { get; set; }
        public int? NewWeightUnitID { get; set; }
        public DateTime? PlanStartDate { get; set; }
        /// <summary>
        /// Unlike the other flags this bool is not nullable, so every row stores an explicit true
        /// or false.
        /// </summary>
        public bool RemoveAssetPhoto { get; set; }
    }
}
