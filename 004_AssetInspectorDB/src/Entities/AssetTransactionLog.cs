/*
 * History row for an asset. Each transaction holds the asset's class, state, location, quantity,
 * flags, prices and names at TransactionDate, along with the user, reason and process type behind
 * it. Its navigations reach the asset, its detail, class, state, location and process type, and
 * the row owns its tag snapshots. Sale, edit and box items point back at these rows through
 * AssetTransactionID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    // The columns up to SalePrice stand in the order AssetModel.AddAssetTransaction inserts them without a column list.
    public partial class AssetTransactionLog
    {
        /// <summary>
        /// The tag set is empty on construction, so a new row can collect tag snapshots before it
        /// is saved.
        /// </summary>
        public AssetTransactionLog()
        {
            AssetTagTransactionLogs = new HashSet<AssetTagTransactionLog>();
        }

        /// <summary>
        /// The key name doesn't follow EF's ID convention for this class, so the [Key] attribute is
        /// required.
        /// </summary>
        [Key]
        public int AssetTransactionID { get; set; }
        /// <summary>
        /// This is required: the Asset navigation uses it, so each row must name an existing asset.
        /// </summary>
        public int AssetID { get; set; }
        public int? AssetClassID { get; set; }
        [ForeignKey("AssetClassID")]
        public virtual AssetsClassfication AssetsClassfication { get; set; }
        public int AssetCode { get; set; }
        public string AssetPhoto { get; set; }
        public DateTime? StartMaintancePlanDate { get; set; }
        public int? MaintancePlanID { get; set; }
        public string ManufactureSN { get; set; }
        public int? AssetUnit { get; set; }
        public int AssetWeightUnit { get; set; }
        public int AssetStateID { get; set; }
        [ForeignKey("AssetStateID")]
        public virtual LTAssetState LTAssetState { get; set; }
        public int MaintenanceStatusID { get; set; }
        public int LocationID { get; set; }
        [ForeignKey("LocationID")]
        public virtual Location Location { get; set; }
        public int? GurdianShipFormID { get; set; }
        /// <summary>
        /// Quantity is a double, while the weight and price fields are nullable decimals.
        /// </summary>
        public double Quantity { get; set; }
        public bool IsContainer { get; set; }
        public bool IsInMaintenance { get; set; }
        public bool IsTrackable { get; set; }
        public bool IsRemoved { get; set; }
        public bool IsDepreciable { get; set; }
        public bool IsPendingState { get; set; }
        public int? PendingProcessedFormID { get; set; }
        public decimal? AssetPrice { get; set; }
        public int? ColorID { get; set; }
        public decimal? Weight { get; set; }
        public int? RealtedAssetID { get; set; }
        public string Notes { get; set; }
        public int UserID { get; set; }
        public int AddTransactionID { get; set; }
        public int UpdateTransactionID { get; set; }
        public DateTime TransactionDate { get; set; }
        public int TransactionReasoneID { get; set; }
        public int ProcessTypeID { get; set; }
        public int NewAssetFormID { get; set; }
        public string AssetGroupCode { get; set; }
        public decimal? ProfitUnitAmount { get; set; }
        public decimal? ExtraUnitCost { get; set; }
        public decimal? CostPrice { get; set; }
        /// <summary>
        /// Keep any new column after SalePrice, because a column placed above it changes the order
        /// that the positional insert depends on.
        /// </summary>
        public decimal? SalePrice { get; set; }
        public string AssetName { get; set; }
        /// <summary>
        /// Stage is a nullable bool, so null is a third value separate from false.
        /// </summary>
        public bool? Stage { get; set; }
        public int? AssetDetailID { get; set; }
        [ForeignKey("AssetID")]
        public virtual Asset Asset { get; set; }
        [ForeignKey("AssetDetailID")]
        public virtual AssetDetail AssetDetail { get; set; }
        public virtual ICollection<AssetTagTransactionLog> AssetTagTransactionLogs { get; set; }
        [ForeignKey("ProcessTypeID")]
        public virtual LTProcessType LTProcessType { get; set; }
    }
}
