/*
 * Form model for sending assets to maintenance, extending AssetFormViewModel with supervisor,
 * maintenance type, dates, target location and status. Data annotation attributes drive validation
 * and labels: Required members reject null, display texts come from resource classes, and
 * LocationID also runs LocationValidator. The Old* members hold the supervisor on record beside
 * the newly chosen one.
 */
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Messages;
using System;
using System.ComponentModel.DataAnnotations;
using AssetInspector.Logic.Validator;

namespace AssetInspector.Logic.ViewModel
{
    public class AssetMaintenanceFormViewModel : AssetFormViewModel
    {
        #region Maintenance Properties{set;get;}
        /// <summary>
        /// Nullable, so an unselected supervisor binds as null and fails the Required check instead
        /// of defaulting to 0 and passing.
        /// </summary>
        [Display(Name = "SupervisorID", ResourceType = typeof(ResCommon))]
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        public int? SupervisorID { get; set; }

        /// <summary>
        /// Uses the same label key as SupervisorID, so both show the same caption.
        /// </summary>
        [Display(Name = "SupervisorID", ResourceType = typeof(ResCommon))]
        public string SupervisorName { get; set; }

        [Display(Name = "GurdianShipDep", ResourceType = typeof(ResCommon))]
        public string SupervisorpDepName { get; set; }

        [Display(Name = "GurdianShipDep", ResourceType = typeof(ResCommon))]
        public int? NewSupervisorDepID { get; set; }

        public int? OldSupervisorID { get; set; }
        public int? OldDepSupervisorID { get; set; }
        public string OldSupervisorName { get; set; }
        public string OldSupervisorDepartment { get; set; }
        public string FullLocationName { get; set; }

        [Display(Name = "AssetCount", ResourceType = typeof(ResAsset))]
        public int AssetCount { get; set; }

        [Display(Name = "MaintenanceTypeID", ResourceType = typeof(ResAsset))]
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        public int? MaintenanceTypeID { get; set; }

        [Display(Name = "MaintenanceTypeName", ResourceType = typeof(ResAsset))]
        public int? MaintenanceTypeName { get; set; }

        /// <summary>
        /// Non-nullable and not Required, so it holds 0 when nothing is posted for it.
        /// </summary>
        public int MaintenanceReasonID { get; set; }


        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "MaintananceDate", ResourceType = typeof(ResCommon))]
        public DateTime? MaintananceDate { get; set; }

        /// <summary>
        /// No Required attribute, so the expected return date may stay null.
        /// </summary>
        [Display(Name = "ExpectedReturnDate", ResourceType = typeof(ResCommon))]
        public DateTime? ExpectedReturnDate { get; set; }

        #endregion
        #region  Location Properties{set;get;}

        /// <summary>
        /// LocationID and LocationName are both Required, so a form that posts only one of them
        /// fails validation.
        /// </summary>
        [LocationValidator]
        [Display(Name = "NewLocationName", ResourceType = typeof(ResCommon))]
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        public int? LocationID { get; set; }

        [Display(Name = "NewLocationName", ResourceType = typeof(ResCommon))]
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        public string LocationName { get; set; }
        [Display(Name = "MaintenanceStatusID", ResourceType = typeof(ResAsset))]

        public int? MaintenanceStatusID { get; set; }

        [Display(Name = "MaintenanceStatusName", ResourceType = typeof(ResAsset))]
        public string MaintenanceStatusName { get; set; }

        #endregion        
    }
}
