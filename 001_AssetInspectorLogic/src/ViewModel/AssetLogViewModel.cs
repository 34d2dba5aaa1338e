/*
 * Display and edit model for one asset log entry, built on BaseViewModel. Lookup-backed values are
 * stored as resource keys. Each matching getter resolves its key through a ResourceManager over
 * the lookup resource type and falls back to ResCommon.Error when the key is null or empty;
 * AssetColor falls back to ResCommon.UnSpecified instead. Composite values such as AssetIDCode,
 * FullClassName, FullLocationName and ReportURL are recomputed on every read from the stored
 * fields. The class name and location name getters also depend on CultureHelper.IsRighToLeft at
 * the moment of the read.
 */
using AssetInspector.Common;
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Logic.Validator;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Text;
using System.Resources;

using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Messages;

namespace AssetInspector.Logic.ViewModel
{
    public class AssetLogViewModel : BaseViewModel
    {


        #region Properties

        public int AssetID { get; set; }


        [Display(Name = "AssetCode", ResourceType = typeof(ResAsset))]
        public string AssetIDCode
        {
            get
            {
                // The result is the class code, a dash, then the asset code left-padded with zeros
                // to six digits: ClassCode "AB" with AssetCode 42 gives "AB-000042". Codes longer
                // than six digits are not cut, and a null ClassCode concatenates as empty, giving
                // "-000042".
                return this.ClassCode + "-" + this.AssetCode.ToString().PadLeft(6, '0');
            }
        }

        [Display(Name = "AssetCode", ResourceType = typeof(ResAsset))]
        public int AssetCode { get; set; }

        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string TagID { get; set; }
        //any ui that use this view model should use resource for tag type
        public string TagTypeKey { get; set; }
        [Display(Name = "TagType", ResourceType = typeof(ResAsset))]
        public string TagType
        {
            get
            {

                // A new ResourceManager is built on every read. GetString returns null for a key
                // missing from the resource set, so an unknown key yields null rather than the
                // Error text; only a null or empty key reaches the fallback.
                if (!String.IsNullOrEmpty(this.TagTypeKey))
                {

                    ResourceManager rm = new ResourceManager(typeof(Resuorces.Lookup.ResTagType));
                    return rm.GetString(this.TagTypeKey);
                }
                return ResCommon.Error;
            }
        }




        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string ClassName { get; set; }
        [Display(Name = "AssetClass", ResourceType = typeof(ResAsset))]
        public string ClassCode { get; set; }

        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string FullClassName
        {
            get
            {
                // Recomputed on each read, so the joined path follows the current culture's text
                // direction instead of a value captured when the model was filled.
                return Operation.GetFullClassName(this.ParentClassPath, this.ClassName, CultureHelper.IsRighToLeft());
            }
        }

        [Display(Name = "AssetClassPhoto", ResourceType = typeof(ResAsset))]
        public string ClassPhotoLog { get; set; }
        public string repClassPhoto { get; set; }

        public string repAssetPhoto { get; set; }
        public string ParentClassPath { get; set; }

        [Display(Name = "AddDate", ResourceType = typeof(ResCommon))]
        public DateTime AddDate { get; set; }



        [Display(Name = "AssetState", ResourceType = typeof(ResAsset))]
        public string AssetState
        {
            get
            {
                // Same key-to-text lookup as TagType, resolved against ResAssetState.
                if (!String.IsNullOrEmpty(this.AssetStateKey))
                {

                    ResourceManager rm = new ResourceManager(typeof(Resuorces.Lookup.ResAssetState));
                    return rm.GetString(this.AssetStateKey);
                }
                return ResCommon.Error;
            }
        }

        public string AssetStateKey { get; set; }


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

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationName { get; set; }

        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public int LocationTypeID { get; set; }
        public string LocationTypeKey { get; set; }
        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public string LocationTypeName
        {
            get
            {

                if (!String.IsNullOrEmpty(this.LocationTypeKey))
                {

                    // Same pattern as TagType, here against ResLocationType; LocationTypeID and
                    // LocationTypeKey are set independently, and only the key affects this text.
                    ResourceManager rm = new ResourceManager(typeof(Resuorces.Lookup.ResLocationType));
                    return rm.GetString(this.LocationTypeKey);
                }
                return ResCommon.Error;
            }
        }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationCode { get; set; }

        public string LocationParentPath { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string FullLocationName
        {
            get
            {
                // Built like FullClassName, from LocationParentPath and LocationName with the
                // direction flag read at call time.
                return Operation.GetFullLocationName(this.LocationParentPath, this.LocationName, CultureHelper.IsRighToLeft());
            }
        }

        public List<AssetTagViewModel> TagList { get; set; }

        [Display(Name = "AssetUnit", ResourceType = typeof(ResAsset))]
        public string Unit
        {
            get
            {

                if (!String.IsNullOrEmpty(this.AssetUnitKey))
                {

                    // Unit text comes from AssetUnitKey; AssetUnitID is the value that carries the
                    // validator.
                    ResourceManager rm = new ResourceManager(typeof(Resuorces.Lookup.ResAssetUnit));
                    return rm.GetString(this.AssetUnitKey);
                  
                }
                return ResCommon.Error;
            }
        }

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

        [Display(Name = "MaintancePlan", ResourceType = typeof(ResAsset))]
        public int? MaintancePlanID { get; set; }

        /// <summary>
        /// Because the property is nullable, [Required] fails validation whenever
        /// StartMaintancePlanDate is null, whatever MaintancePlanID holds; the message comes from
        /// the RequiredField entry of ResErrorMessage.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage),ErrorMessageResourceName = "RequiredField") ]
        [Display(Name = "StartMaintancePlanDate", ResourceType = typeof(ResAsset))]
        public DateTime? StartMaintancePlanDate { get; set; }


        [Display(Name = "MaintancePlan", ResourceType = typeof(ResAsset))]
        public string MaintancePlanName { get; set; }

        [Display(Name = "InMaintance", ResourceType = typeof(ResAsset))]
        public bool IsInMaintance { get; set; }


        /// <summary>
        /// GurdianShipID carries a validator but no Display label; EmployeeName and
        /// GurdianShipDepName hold the text shown for it.
        /// </summary>
        [EmployeeValidator]
        public int? GurdianShipID { get; set; }
        [Display(Name = "GurdianShip", ResourceType = typeof(ResCommon))]
        public string EmployeeName { get; set; }
        [Display(Name = "GurdianShipDep", ResourceType = typeof(ResCommon))]
        public string GurdianShipDepName { get; set; }




        [AssetMaintenanceStatusValidator]
        public int MaintenanceStatusID { get; set; }
        public bool IsPendingState { get; set; }

        public string MaintenanceStatusKey { get; set; }
        public string MaintenanceStatus
        {
            get
            {

                if (!String.IsNullOrEmpty(this.MaintenanceStatusKey))
                {

                    // Same lookup pattern, resolved against ResMaintenanceStatus.
                    ResourceManager rm = new ResourceManager(typeof(Resuorces.Lookup.ResMaintenanceStatus));
                    return rm.GetString(this.MaintenanceStatusKey);
                }
                return ResCommon.Error;
            }
        }

        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string stringifyTagList
        {
            get
            {


                // Each tag's TagID is passed through Helper.FormatTag4D with 2 and the results are
                // joined with " - ". An empty TagList yields an empty string, while a null TagList
                // makes Select throw ArgumentNullException.
                return String.Join(" - ", this.TagList.Select(e => Helper.FormatTag4D(e.TagID, 2)));
            }
        }



        [Display(Name = "Color", ResourceType = typeof(ResCommon))]
        public int? ColorID { get; set; }
        public string ColorKey { get; set; }
        [Display(Name = "Color", ResourceType = typeof(ResCommon))]
        public string AssetColor
        {
            get
            {

                if (!String.IsNullOrEmpty(this.ColorKey))
                {
                  
                    // Reached only when ColorKey is non-empty. ColorID.Value then throws
                    // InvalidOperationException if ColorID is null. ID 17 returns UnSpecified even
                    // when a key is present.
                    if (this.ColorID.Value != 17)
                    {
                        ResourceManager rm = new ResourceManager(typeof(Resuorces.Lookup.ResColor));
                        return rm.GetString(this.ColorKey);
                    }
                }
                return ResCommon.UnSpecified;
            }
        }

        [Display(Name = "Notes", ResourceType = typeof(ResCommon))]
        public string Notes { get; set; }

        /// <summary>
        /// The New* properties reuse the labels of the current plan, container, trackable and
        /// depreciable fields, so a view can show old and new values side by side under the same
        /// captions.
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

                // The three display getters below share one shape: "X" when the flag is false and
                // "√" otherwise.
                if (this.IsDepreciable == false)

                {
                    return "X";
                }
                return "√";
            }
        }
        public string displayIsTrackable
        {
            get
            {

                if (this.IsTrackable == false)

                {
                    return "X";
                }
                return "√";
            }
        }
        public string displayIsContainer
        {
            get
            {

                if (this.IsContainer == false)

                {
                    return "X";
                }
                return "√";
            }
        }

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
        public double? AssetWieght { get; set; }

        [Display(Name = "WeightDefualtUnit", ResourceType = typeof(ResAsset))]
        public int AssetWeightUnit { get; set; }
        [Display(Name = "WeightDefualtUnit", ResourceType = typeof(ResAsset))]
        public string AssetWeightUnitKey { get; set; }
        [Display(Name = "AssetWeightUnitName", ResourceType = typeof(ResAsset))]
        public string AssetWeightUnitName
        {
            get
            {

                if (!String.IsNullOrEmpty(this.AssetWeightUnitKey))
                {

                    // The weight unit key is resolved against ResAssetUnit, the same resource that
                    // Unit uses, with Error as the fallback for an empty key.
                    ResourceManager rm = new ResourceManager(typeof(Resuorces.Lookup.ResAssetUnit));
                    return rm.GetString(this.AssetWeightUnitKey);
                  
                }
                return ResCommon.Error;
            }
        }
        public int UserID { get; set; }

        [Display(Name = "AssetForm", ResourceType = typeof(ResAsset))]
        public int? GurdianShipFormID { get; set; }

        [Display(Name = "AssetForm", ResourceType = typeof(ResAsset))]
        public string GurdianShipFormCode
        {
            get
            {

                // The form ID is zero-padded to eight digits, so 1234 becomes "00001234". When no
                // form ID is set, the result is an empty string rather than padded zeros.
                return this.GurdianShipFormID.HasValue ? this.GurdianShipFormID.Value.ToString().PadLeft(8, '0') : "";
            }
        }


        public string GurdianShipFormTitle { get; set; }
        public string FormType { get; set; }

        [Display(Name = "TransactionType", ResourceType = typeof(Resuorces.User.ResUser))]
        public string ProcessType
        {
            get
            {
                // Unlike the other lookups, the manager is created before the check, and a null or
                // empty FormType returns "" instead of the Error text.
                ResourceManager rm = new ResourceManager(typeof(Resuorces.Lookup.ResProcessType));
                if (this.FormType != null && this.FormType != "")
                {
                    return rm.GetString(this.FormType);
                }
                return "";
            }
        }

        public string ReportURL
        {
            get
            {

                if (!string.IsNullOrEmpty(this.DReportURL))
                {
                    // The result is "../" plus DReportURL, a slash, and the form ID encrypted with
                    // a key derived from UserID. Whenever DReportURL is non-empty,
                    // GurdianShipFormID must have a value, or .Value throws
                    // InvalidOperationException; with no DReportURL the result is "".
                    return "../" + this.DReportURL + "/" + Utility.Helper.EncryptString(this.GurdianShipFormID.Value.ToString(), Utility.Helper.GenerateEncriptedKey(this.UserID));
                }
                return "";
            }


        }


        public string DReportURL { get; set; }




        public int AssetTransactionID { get; set; }
   

        #endregion

        #region Constructor

        /// <summary>
        /// Only the base constructor runs, so reference members such as TagList start null and
        /// getters that walk them depend on the caller filling them.
        /// </summary>
        public AssetLogViewModel( ) : base() { }

        #endregion
    }
}
