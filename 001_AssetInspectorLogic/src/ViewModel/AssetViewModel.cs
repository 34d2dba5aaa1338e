/*
 * Describes one asset for display and editing: identifiers, class, location, state, tags,
 * custodian, maintenance plan, prices, weight and the custody form it belongs to. Lookup names
 * such as state, unit, tag type, location type, container mode, maintenance status, color and
 * process type are resolved on each read. A new ResourceManager for the matching resource class
 * looks up the stored key, falling back to ResCommon.Error, ResCommon.UnSpecified or "" when the
 * key is empty. Computed strings need their inputs filled first: AssetIDCode needs ClassCode and
 * AssetCode, stringifyTagList needs TagList, and ReportURL needs DReportURL, GurdianShipFormID and
 * CuurentUserID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Resources;
using AssetInspector.Common;
using AssetInspector.DB;
using AssetInspector.Logic.Utility;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Logic.Validator;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.Messages;
using AssetInspector.Resuorces.User;
namespace AssetInspector.Logic.ViewModel
{
    /// <summary>
    /// Base of AssetTransferViewModel and UnRecievedAsset, which add their own properties on top of
    /// these.
    /// </summary>
    public class AssetViewModel : BaseViewModel
    {
        #region Constructor
        public AssetViewModel()
        {

        }
        #endregion
        #region properties
        /// <summary>
        /// Numeric key of the asset; AssetIDCode is built from AssetCode and ClassCode, not from
        /// this.
        /// </summary>
        public int AssetID { get; set; }

        /// <summary>
        /// Joins ClassCode and AssetCode padded to six digits, so ClassCode "B7" with AssetCode 42
        /// gives "B7-000042". A null ClassCode concatenates as empty, giving "-000042", and an
        /// AssetCode over six digits is not shortened.
        /// </summary>
        [Display(Name = "AssetCode", ResourceType = typeof(ResAsset))]
        public string AssetIDCode { get { return ClassCode + "-" + AssetCode.ToString().PadLeft(6,'0'); } }

        /// <summary>
        /// asset run number
        /// </summary>
        [Display(Name = "AssetCode", ResourceType = typeof(ResAsset))]
        public int AssetCode { get; set; }

        [Display(Name = "AssetName", ResourceType = typeof(ResAsset))]
        public string AssetName { get; set; }

        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string TagID { get; set; }

        /// <summary>
        /// Looks TagTypeKey up in ResTagType for the current UI culture. An empty key returns
        /// ResCommon.Error and a missing resource returns null.
        /// </summary>
        [Display(Name = "TagType", ResourceType = typeof(ResAsset))]
        public string TagType { get { if (!string.IsNullOrEmpty(TagTypeKey)) return new ResourceManager(typeof(ResTagType)).GetString(TagTypeKey); else return ResCommon.Error;} }

        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string ClassName { get; set; }

        [Display(Name = "AssetClass", ResourceType = typeof(ResAsset))]
        public string ClassCode { get; set; }

        /// <summary>
        /// Recomputed on each read by Operation.GetFullClassName from ParentClassPath, ClassName
        /// and the current culture's right-to-left flag.
        /// </summary>
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string FullClassName { get { return Operation.GetFullClassName(ParentClassPath, ClassName, CultureHelper.IsRighToLeft()); } }

        [Display(Name = "AssetClassPhoto", ResourceType = typeof(ResAsset))]
        public string ClassPhoto { get; set; }

        public string repClassPhoto { get; set; }

        public string repAssetPhoto { get; set; }

        [Display(Name = "AddDate", ResourceType = typeof(ResCommon))]
        public DateTime AddDate { get; set; }

        /// <summary>
        /// Resolves AssetStateKey in ResAssetState, with ResCommon.Error for an empty key.
        /// </summary>
        [Display(Name = "AssetState", ResourceType = typeof(ResAsset))]
        public string AssetState { get { if (!string.IsNullOrEmpty(AssetStateKey)) return new ResourceManager(typeof(ResAssetState)).GetString(AssetStateKey); else return ResCommon.Error; } }

        [Display(Name = "Quantity", ResourceType = typeof(ResAsset))]
        public double Quantity { get; set; }

        [Display(Name = "IsContainer", ResourceType = typeof(ResAsset))]
        public bool IsContainer { get; set; }

        [Display(Name = "IsGrouped", ResourceType = typeof(ResAsset))]
        public bool IsGrouped { get; set; }

        [Display(Name = "Trackable", ResourceType = typeof(ResAsset))]
        public bool IsTrackable { get; set; }

        [Display(Name = "IsSelected", ResourceType = typeof(ResCommon))]
        public bool IsSelected { get; set; }

        [LocationValidator]
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public int LocationID { get; set; }

        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public int LocationTypeID { get; set; }

        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public string LocationTypeName
        {
            get
            {
                // An empty LocationTypeKey gives ResCommon.Error; otherwise a new ResourceManager
                // over ResLocationType resolves it.
                if (!string.IsNullOrEmpty(LocationTypeKey))
                    return new ResourceManager(typeof (ResLocationType)).GetString(LocationTypeKey);
                else
                    return ResCommon.Error;
            }
        }

        public string LocationTypeKey { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationCode { get; set; }

        public string LocationParentPath { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationName { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string FullLocationName
        {
            // Combines LocationParentPath and LocationName through Operation.GetFullLocationName,
            // passing whether the current culture is right-to-left.
            get { return Operation.GetFullLocationName(this.LocationParentPath, this.LocationName, CultureHelper.IsRighToLeft()); }
        }

        /// <summary>
        /// Read by stringifyTagList here and by stringifyNewTagList in AssetTransferViewModel; both
        /// throw if this list is null.
        /// </summary>
        public System.Collections.Generic.List<AssetTagViewModel> TagList { get; set; }

        public int ContainerTypeID { get; set; }

        public string ContainerTypeKey { get; set; }

        /// <summary>
        /// Resolves ContainerTypeKey against ResContainerMode, with ResCommon.Error for an empty
        /// key.
        /// </summary>
        public string ContainerTypeName { get { if (!string.IsNullOrEmpty(ContainerTypeKey)) return new ResourceManager(typeof(ResContainerMode)).GetString(ContainerTypeKey); else return ResCommon.Error; } }

        public string ParentClassPath { get; set; }

        public string TagTypeKey { get; set; }

        public string AssetStateKey { get; set; }

        /// <summary>
        /// Resolves AssetUnitKey in ResAssetUnit, the same resource class that AssetWeightUnitName
        /// uses.
        /// </summary>
        [Display(Name = "AssetUnit", ResourceType = typeof(ResAsset))]
        public string Unit { get { if (!string.IsNullOrEmpty(AssetUnitKey)) return new ResourceManager(typeof(ResAssetUnit)).GetString(AssetUnitKey); else return ResCommon.Error; } }

        public string AssetUnitKey { get; set; }

        [AssetUnitValidator]
        [Display(Name = "AssetUnit", ResourceType = typeof(ResAsset))]
        public int AssetUnitID { get; set; }

        [ClassificationValidator]
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public int ClassID { get; set; }

        [AssetStateValidator]
        [Display(Name = "AssetState", ResourceType = typeof(ResAsset))]
        public int AssetStateID { get; set; }

        [TagTypeValidator]
        [Display(Name = "TagType", ResourceType = typeof(ResAsset))]
        public int TagTypeID { get; set; }

        [Display(Name = "ManufactureSN", ResourceType = typeof(ResAsset))]
        public string ManufactureSN { get; set; }

        [Display(Name = "CurrentPrice", ResourceType = typeof(ResAsset))]
        public decimal CurrentPrice { get; set; }

        [Display(Name = "Depreciable", ResourceType = typeof(ResAsset))]
        public bool IsDepreciable { get; set; }

        public bool IsBoxModeFixed { get; set; }
        [Display(Name = "MaintancePlan", ResourceType = typeof(ResAsset))]
        public int? MaintancePlanID { get; set; }

        /// <summary>
        /// Although the type is nullable, Required makes model validation reject a null value with
        /// the RequiredField message from ResErrorMessage. This happens even when MaintancePlanID
        /// is null.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage),
                           ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "StartMaintancePlanDate", ResourceType = typeof(ResAsset))]
        public DateTime? StartMaintancePlanDate { get; set; }

        [Display(Name = "MaintancePlan", ResourceType = typeof(ResAsset))]
        public string MaintancePlanName { get; set; }

        
        [Display(Name = "InMaintance", ResourceType = typeof(ResAsset))]
        public bool IsInMaintance { get; set; }

        [EmployeeValidator]
        public int? GurdianShipID { get; set; }

        [Display(Name = "GurdianShip", ResourceType = typeof(ResCommon))]
        public string EmployeeName { get; set; }

        [Display(Name = "GurdianShipDep", ResourceType = typeof(ResCommon))]
        public string GurdianShipDepName { get; set; }

        /// <summary>
        /// Validated by AssetMaintenanceStatusValidator; the display text comes from
        /// MaintenanceStatusKey, not from this ID.
        /// </summary>
        [AssetMaintenanceStatusValidator]
        public int MaintenanceStatusID { get; set; }

        public bool IsPendingState { get; set; }

        public string MaintenanceStatusKey { get; set; }

        /// <summary>
        /// Uses the same empty-key fallback to ResCommon.Error, with keys resolved in
        /// ResMaintenanceStatus.
        /// </summary>
        public string MaintenanceStatus
        {
            get { if (!string.IsNullOrEmpty(MaintenanceStatusKey)) return new ResourceManager(typeof(ResMaintenanceStatus)).GetString(MaintenanceStatusKey); else return ResCommon.Error; }
        }

        /// <summary>
        /// Tags with TagTypeID 1 show their raw TagID; every other type goes through
        /// Common.Helper.FormatTag4D with argument 2. Entries are joined by " - ", so two tags give
        /// "first - second", and an empty list gives an empty string.
        /// </summary>
        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string stringifyTagList { get { return string.Join(" - ",TagList.Select(e => e.TagTypeID == 1 ? e.TagID : Common.Helper.FormatTag4D(e.TagID, 2))); } }

        /// <summary>
        /// incase of deprecated asset color will be null till any update applies to the asset
        /// </summary>
        [Display(Name = "Color", ResourceType = typeof(ResCommon))]
        public int? ColorID { get; set; }

        public string ColorKey { get; set; }

        /// <summary>
        /// Returns ResCommon.UnSpecified when ColorKey is empty or ColorID is 17, otherwise the
        /// ResColor entry for ColorKey. ColorID.Value is read only when ColorKey is non-empty, and
        /// it throws InvalidOperationException if ColorID is null at that point.
        /// </summary>
        [Display(Name = "Color", ResourceType = typeof(ResCommon))]
        public string AssetColor { get { return !string.IsNullOrEmpty(ColorKey) && ColorID.Value != 17 ? new ResourceManager(typeof(ResColor)).GetString(ColorKey) : ResCommon.UnSpecified; } }

        [Display(Name = "Notes", ResourceType = typeof(ResCommon))]
        public string Notes { get; set; }

        #region AddAssetData
        /// <summary>
        /// These properties are separate from the current-value ones above, as IsContainerNew is
        /// from IsContainer. The display strings below read only the current flags, not the *New
        /// ones.
        /// </summary>
        [Display(Name = "MaintancePlan", ResourceType = typeof(ResAsset))]
        public int? NewMaintancePlanID { get; set; }

        [Display(Name = "StartMaintancePlanDate", ResourceType = typeof(ResAsset))]
        public DateTime? NewStartMaintancePlanDate { get; set; }



        [Display(Name = "MaintancePlan", ResourceType = typeof(ResAsset))]
        public string NewMaintancePlanName { get; set; }

        [Display(Name = "IsContainer", ResourceType = typeof(ResAsset))]
        public bool IsContainerNew { get; set; }

        [Display(Name = "Trackable", ResourceType = typeof(ResAsset))]
        public bool IsTrackableNew { get; set; }

        [Display(Name = "Depreciable", ResourceType = typeof(ResAsset))]
        public bool IsDepreciableNew { get; set; }

        public string displayIsDepreciable 
        {
            get
            {
                // Maps the flag to "√" when true and "X" when false; DisplayBoxModeFixed,
                // displayIsTrackable and displayIsContainer follow the same pattern.
                return !IsDepreciable ? "X" : "√";
            }
        }
           
        
        public string DisplayBoxModeFixed
        {
            get
            {
                return !IsBoxModeFixed ? "X" : "√";
            }
        }

        public string displayIsTrackable
        {
            get
            {
                return !IsTrackable ? "X" : "√";
            }
        }

        public string displayIsContainer
        {
            get
            {
                return !IsContainer ? "X" : "√";
            }
        }
        #endregion
        [Display(Name = "AssetGroupCode", ResourceType = typeof(ResAsset))]
        public string AssetGroupCode { get; set; }

        [Display(Name = "CostPrice", ResourceType = typeof(ResAsset))]
        public decimal? CostPrice { get; set; }

        [Display(Name = "SalePrice", ResourceType = typeof(ResAsset))]
        public decimal? SalePrice { get; set; }

        [Display(Name = "ExtraUnitCostPrice", ResourceType = typeof(ResAsset))]
        public decimal? ExtraUnitCostPrice { get; set; }

        [Display(Name = "ProfitUnitAmount", ResourceType = typeof(ResAsset))]
        public decimal? ProfitUnitAmount { get; set; }

        [Display(Name = "AssetWieght", ResourceType = typeof(ResAsset))]
        public decimal? AssetWieght { get; set; }

        [Display(Name = "WeightDefualtUnit", ResourceType = typeof(ResAsset))]
        public int AssetWeightUnit { get; set; }

        [Display(Name = "WeightDefualtUnit", ResourceType = typeof(ResAsset))]
        public string AssetWeightUnitKey { get; set; }

        /// <summary>
        /// Resolves AssetWeightUnitKey in ResAssetUnit, with ResCommon.Error when the key is empty.
        /// </summary>
        [Display(Name = "AssetWeightUnitName", ResourceType = typeof(ResAsset))]
        public string AssetWeightUnitName { get { if (!String.IsNullOrEmpty(AssetWeightUnitKey)) return new ResourceManager(typeof(ResAssetUnit)).GetString(AssetWeightUnitKey); else return ResCommon.Error; } }
        /// <summary>
        /// ReportURL builds its encryption key from this through
        /// Utility.Helper.GenerateEncriptedKey, so it must be set before ReportURL is read.
        /// </summary>
        public int CuurentUserID { get; set; }

        [Display(Name = "AssetForm", ResourceType = typeof(ResAsset))]
        public int? GurdianShipFormID { get; set; }
        /// <summary>
        /// Zero-pads the form ID to eight digits, so 57 becomes "00000057"; a null
        /// GurdianShipFormID gives null.
        /// </summary>
        [Display(Name = "AssetForm", ResourceType = typeof(ResAsset))]
        public string GurdianShipFormCode { get { return GurdianShipFormID?.ToString().PadLeft(8, '0') ?? null; } }
        public string GurdianShipFormTitle { get; set; }
        public string FormType { get; set; }

        /// <summary>
        /// A null or empty FormType returns an empty string rather than ResCommon.Error; otherwise
        /// FormType itself is the key looked up in ResProcessType. The ResourceManager is created
        /// in both cases.
        /// </summary>
        [Display(Name = "TransactionType", ResourceType = typeof(ResUser))]
        public string ProcessType { get { ResourceManager rescroucemanger = new ResourceManager(typeof(ResProcessType)); if (FormType != null && FormType != "") { return rescroucemanger.GetString(FormType); } else return "";  } }
        /// <summary>
        /// An empty DReportURL gives "". Otherwise the result is "../" + DReportURL + "/" +
        /// GurdianShipFormID encrypted by Utility.Helper.EncryptString, under a key from
        /// GenerateEncriptedKey(CuurentUserID). For DReportURL "Reports" and form 57, the link is
        /// "../Reports/" followed by the encrypted "57". GurdianShipFormID must have a value
        /// whenever DReportURL is set, since .Value throws InvalidOperationException on null.
        /// </summary>
        public string ReportURL { get { if (!String.IsNullOrEmpty(DReportURL)) return "../" + DReportURL + "/" + Utility.Helper.EncryptString(GurdianShipFormID.Value.ToString() ?? "", Utility.Helper.GenerateEncriptedKey(CuurentUserID)); return ""; } }
        public string DReportURL { get; set; }
        
        public int AssetTransactionID { get; set; }
        public List<AssetAttachmentViewModel> Attachments { get; set; }
        #endregion
    }
}
