/*
 * Carries one asset's data for display, mostly as settable properties with no checks, plus two
 * computed read-only properties. AssetIDCode joins the class code and the zero-padded asset code,
 * and LocationTypeName turns the location type's text into a localized string through a resource
 * lookup. Both computed properties dereference related objects, so AssetClass, and AssetLocation
 * with its LTLocationType, must be filled in before they are read.
 */
using AssetInspector.Common;
using AssetInspector.DB;
using AssetInspector.Resuorces.Lookup;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Resources;
using AssetInspector.Resuorces.Common;

namespace AssetInspector.Logic.ViewModel.Asset
{
    public class FullAssetViewModel
    {
        /// <summary>
        /// ID
        /// </summary>
        public int AssetID { get; set; }
        /// <summary>
        /// Code
        /// </summary>
        public int AssetCode { get; set; }

        /// <summary>
        /// Composed Class + Code
        /// </summary>
        public string AssetIDCode
        {
            get
            {
                // PadLeft only widens and never truncates: ClassCode "AB" with AssetCode 42 gives
                // "AB-000042", while 1234567 gives "AB-1234567". A negative code pads its own
                // text, so -5 gives "AB-0000-5". A null AssetClass throws NullReferenceException
                // here.
                return this.AssetClass.ClassCode + "-" + this.AssetCode.ToString().PadLeft(6, '0');
            }
        }
        public int AssetClassID { get; set; }
        public int? AssetLocationID { get; set; }
        public Nullable<int> GurdianShipFormID { get; set; }
        public string AssetName { get; set; }
        public List<AssetTag> AssetTags { get; set; }
        /// <summary>
        /// Manufactuer Serial Number
        /// </summary>
        public string ManufactureSN { get; set; }
        public DateTime RegisterDate { get; set; }
        public LTAssetUnit AssetUnit { get; set; }
        public LTAssetUnit AssetWeightUnit { get; set; }
        public double Weight { get; set; }
        public double Quantity { get; set; }
        public bool IsContainer { get; set; }
        public bool IsDepreciable { get; set; }
        public bool IsInMaintenance { get; set; }
        public bool IsPendingState { get; set; }
        public bool IsRecieved { get; set; }
        public bool IsRemoved { get; set; }
        public bool IsTrackable { get; set; }
        public string Notes { get; set; }
        public LTAssetState AssetState { get; set; }
        public LTAssetMaintenanceStatu AssetMaintenanceStatus { get; set; }
        /// <summary>
        /// Must be set before AssetIDCode is read; AssetClassID alone is not used by that getter.
        /// </summary>
        public AssetsClassfication AssetClass { get; set; }

        /// <summary>
        /// List from root to direct parent and later on go to parents parent till it reaches root of all classifications
        /// </summary>
        public List<AssetsClassfication> FullClassParents { get; set; }
        /// <summary>
        /// Read by LocationTypeName; AssetLocationID is a separate value that is not consulted
        /// there, so this class does not keep the two in step.
        /// </summary>
        public Location AssetLocation { get; set; }

        public string LocationTypeName
        {
            get
            {
                // Null or empty text skips the lookup and yields the common error string instead
                // of passing an empty resource key.
                if (!string.IsNullOrEmpty(this.AssetLocation.LTLocationType.LocationTypeText))
                {
                    // A new manager over the location type resources is built on every read;
                    // GetString uses the current UI culture and returns null when no resource
                    // matches the key.
                    ResourceManager resourceManager = new ResourceManager(typeof(ResLocationType));
                    return resourceManager.GetString(this.AssetLocation.LTLocationType.LocationTypeText);
                }
                else
                {
                    // Comes from the shared common resources, so callers see a readable error text
                    // instead of an exception or null.
                    return ResCommon.Error;
                }
            }
        }

        /// <summary>
        /// List from root to direct parent and later go to parents parents til it reaches root od all locations
        /// </summary>
        public List<Location> FullLocationParents { get; set; }
        public Employee AssetGuardian { get; set; }

        /// <summary>
        /// Each name has a plain field and an Arabic field, set independently; nothing in this
        /// class fills one from the other or from AssetLocation.
        /// </summary>
        public string WarehouseName { get; set; }
        public string AreaName { get; set; }
        public string BinLocationName { get; set; }
        public string WarehouseArabicName { get; set; }
        public string AreaArabicName { get; set; }
        public string BinLocationArabicName { get; set; }
        public DateTime? AcquisitionDate { get; set; }
        public int AssetStateId { get; set; }
        public string AutoAssetNumber { get; set; }
        public string PhotoBeforePath { get; set; }
        public string PhotoAfterPath { get; set; }
        public string DocumentPath { get; set; }
        /// <summary>
        /// Monetary values are nullable decimals, so an unset value stays distinct from zero.
        /// </summary>
        public decimal? NetBookValue { get; set; }
        public string AssetDescription { get; set; }
        public string NameAR { get; set; }
        public string NameEN { get; set; }
        public decimal? Price { get; set; }
        public int GlobalID { get; set; }
        public DateTime? AdditionDate { get; set; }
        public string AdditionReason { get; set; }
        public string AllowanceReason { get; set; }
        public DateTime? AllowanceDate { get; set; }
        public decimal? AllowanceValue { get; set; }
        public int DepreciationMethId { get; set; }
        public decimal? DepreciableCost { get; set; }
        public decimal? DepreciationAssetAge { get; set; }
        public decimal? AccumilatedDepAmount { get; set; }
        public string AssetQuantityStatus { get; set; }
        public int? WarehouseAddId { get; set; }
        public int CostCenterId { get; set; }
        public string SerialNumber { get; set; }
        public DateTime? WarantyStartDate { get; set; }
        public DateTime? WarantyEndDate { get; set; }
        public int? WarantyMonths { get; set; }
        public string PurchaseInvoiceNumber { get; set; }
        public DateTime? LastDepreciationDate { get; set; }
        public string InsurancePolicyNumber { get; set; }
        public string SupportReason { get; set; }
        public int? ParentClassID { get; set; }
        public int? ParentLocationID { get; set; }
        public string RoomName { get; set; }
        public string FloorName { get; set; }
        public string BuildingName { get; set; }
        public string GurdianshipName { get; set; }
        public string GurdianshipNumber { get; set; }

    }
}
