/*
 * Maps one row of the Assets table: the asset's identity, pricing and depreciation figures, state
 * flags, and its links to location, classification, forms, units and warehouse. Each integer
 * property named in a ForeignKey attribute holds the key of the linked row. Whether that property
 * is nullable decides whether EF treats the link as optional or required. When a new Asset is
 * saved, AssetInspectorEntities.SetInsertDefaults fills AssetUID, the four date stamps, IsActive
 * and IsValid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    [Table("Assets")]
    public partial class Asset
    {
        /// <summary>
        /// Collections start empty so Add works on a new Asset before it is saved, with no null
        /// checks.
        /// </summary>
        public Asset()
        {
            AssetAttachments = new HashSet<AssetAttachment>();
            AssetFeeTransactions = new HashSet<AssetFeeTransaction>();
            AssetTags = new HashSet<AssetTag>();
            AssetTransactionLogs = new HashSet<AssetTransactionLog>();
            ChildAssets = new HashSet<ChildAsset>();
        }

        /// <summary>
        /// Primary key by EF's naming convention (class name plus ID).
        /// </summary>
        public int AssetID { get; set; }
        /// <summary>
        /// Guid.Empty here means unset: SetInsertDefaults then gives the new row a fresh GUID.
        /// </summary>
        public Guid AssetUID { get; set; }
        public decimal? AccumilatedDepAmount { get; set; }
        public DateTime? AcquisitionDate { get; set; }
        public int AddTransactionID { get; set; }
        /// <summary>
        /// AddedDate, RegisterDate and LastUpdateDate are non-nullable, so an unset value is
        /// DateTime.MinValue; on insert that value is replaced with the save time.
        /// </summary>
        public DateTime AddedDate { get; set; }
        public DateTime? AdditionDate { get; set; }
        public string AdditionReason { get; set; }
        public DateTime? AllowanceDate { get; set; }
        public string AllowanceReason { get; set; }
        public decimal? AllowanceValue { get; set; }
        public DateTime? AssetAgeLastUpdated { get; set; }
        public virtual ICollection<AssetAttachment> AssetAttachments { get; set; }
        public int AssetClassID { get; set; }
        public int AssetCode { get; set; }
        public int? AssetCount { get; set; }
        public string AssetDepartmentCode { get; set; }
        [ForeignKey("AssetDetailID")]
        public virtual AssetDetail AssetDetail { get; set; }
        public int? AssetDetailID { get; set; }
        public virtual ICollection<AssetFeeTransaction> AssetFeeTransactions { get; set; }
        /// <summary>
        /// Asset has two properties of type AssetForm (this one and PendingAssetForm), so each
        /// needs a ForeignKey attribute to tell EF which key column it uses; GurdianShipFormID is
        /// nullable, so this link is optional.
        /// </summary>
        [ForeignKey("GurdianShipFormID")]
        public virtual AssetForm AssetForm { get; set; }
        public string AssetGroupCode { get; set; }
        public int? RealtedAssetID { get; set; }
        public int AssetImageID { get; set; }
        [ForeignKey("MaintancePlanID")]
        public virtual AssetMaintenancePlan AssetMaintenancePlan { get; set; }
        public string AssetName { get; set; }
        public int? AssetParentID { get; set; }
        public string AssetPhoto { get; set; }
        public virtual AssetPrice AssetPrice { get; set; }
        public string AssetQuantityStatus { get; set; }
        public int AssetStateID { get; set; }
        public int AssetTagTypeID { get; set; }
        public virtual ICollection<AssetTag> AssetTags { get; set; }
        public virtual ICollection<AssetTransactionLog> AssetTransactionLogs { get; set; }
        public int? AssetUnit { get; set; }
        public int AssetWeightUnit { get; set; }
        /// <summary>
        /// Required link, since AssetClassID is a non-nullable int.
        /// </summary>
        [ForeignKey("AssetClassID")]
        public virtual AssetsClassfication AssetsClassfication { get; set; }
        public string AutoAssetNumber { get; set; }
        public virtual ICollection<ChildAsset> ChildAssets { get; set; }
        public string Color { get; set; }
        public int? ColorID { get; set; }
        public int CostCenterId { get; set; }
        /// <summary>
        /// Nullable, so null means unset; SetInsertDefaults stamps it on insert only while it is
        /// null.
        /// </summary>
        public DateTime? CreationDate { get; set; }
        public decimal? CostPrice { get; set; }
        public int DepartmentID { get; set; }
        public decimal? DepreciableCost { get; set; }
        public int? DepreciatePeriodically { get; set; }
        public decimal? DepreciationAgeFactor { get; set; }
        public int DepreciationMethodId { get; set; }
        public string Description { get; set; }
        public string DocumentPath { get; set; }
        public decimal? ExclusiveCostPrice { get; set; }
        public decimal? ExclusiveSellingPrice { get; set; }
        public int GlobalID { get; set; }
        public int? GurdianShipFormID { get; set; }
        public virtual InItemsLookup InItemsLookup { get; set; }
        public string InsurancePolicyNumber { get; set; }
        /// <summary>
        /// IsActive and IsValid are overwritten with true on every insert by SetInsertDefaults;
        /// only later updates keep a value the caller assigned.
        /// </summary>
        public bool IsActive { get; set; }
        public bool IsContainer { get; set; }
        public bool IsCost { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsDepreciable { get; set; }
        public bool IsInMaintenance { get; set; }
        public bool IsPendingState { get; set; }
        public bool IsRecieved { get; set; }
        public bool IsRemoved { get; set; }
        public bool IsTrackable { get; set; }
        public bool IsValid { get; set; }
        [ForeignKey("AssetStateID")]
        public virtual LTAssetState LTAssetState { get; set; }
        /// <summary>
        /// LTAssetUnit and LTAssetUnit1 both point at LTAssetUnit rows: the first through nullable
        /// AssetUnit (optional), the second through non-nullable AssetWeightUnit (required).
        /// </summary>
        [ForeignKey("AssetUnit")]
        public virtual LTAssetUnit LTAssetUnit { get; set; }
        [ForeignKey("AssetWeightUnit")]
        public virtual LTAssetUnit LTAssetUnit1 { get; set; }
        [ForeignKey("ColorID")]
        public virtual LTColor LTColor { get; set; }
        public DateTime? LastDepreciationDate { get; set; }
        public DateTime LastUpdateDate { get; set; }
        /// <summary>
        /// Required link, since LocationID is a non-nullable int;
        /// AssetInspectorEntities.GetHierarchicalLocations gives a location and every location
        /// below it, which can be used to filter assets by LocationID.
        /// </summary>
        [ForeignKey("LocationID")]
        public virtual Location Location { get; set; }
        public int LocationID { get; set; }
        public int? MaintancePlanID { get; set; }
        public int MaintenanceStatusID { get; set; }
        public string ManufactureSN { get; set; }
        public string NameAR { get; set; }
        public string NameEN { get; set; }
        public decimal? NetBookValue { get; set; }
        public string Notes { get; set; }
        public DateTime? OrganizationFormDate { get; set; }
        public int OrientationID { get; set; }
        /// <summary>
        /// The second AssetForm link, optional because PendingProcessedFormID is nullable.
        /// </summary>
        [ForeignKey("PendingProcessedFormID")]
        public virtual AssetForm PendingAssetForm { get; set; }
        public int? PendingProcessedFormID { get; set; }
        public string PhotoAfterPath { get; set; }
        public string PhotoBeforePath { get; set; }
        public decimal? Price { get; set; }
        public string PurchaseInvoiceNumber { get; set; }
        public double Quantity { get; set; }
        public DateTime RegisterDate { get; set; }
        public int SectorID { get; set; }
        public decimal? SellingPrice { get; set; }
        public string SerialNumber { get; set; }
        public DateTime? StartMaintancePlanDate { get; set; }
        public virtual StatusType StatusType { get; set; }
        public string SupportReason { get; set; }
        public decimal? UnitCost { get; set; }
        public int UpdateTransactionID { get; set; }
        public DateTime? WarantyEndDate { get; set; }
        public int? WarantyMonths { get; set; }
        public DateTime? WarantyStartDate { get; set; }
        [ForeignKey("WarehouseAddId")]
        public virtual Warehouse Warehouse { get; set; }
        public int? WarehouseAddId { get; set; }
        public virtual WarehouseStatusLog WarehouseStatusLog { get; set; }
        public decimal? Weight { get; set; }
    }
}
