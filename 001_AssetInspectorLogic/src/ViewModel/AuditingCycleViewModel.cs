/*
 * Defines two view models for audit cycles. AuditingCycleViewModel extends AssetFormViewModel with
 * one audit session's name, dates, location, status, type, creator and closer.
 * AuditingCycleResultViewModel extends BaseLocationViewModel with the counts and weights an audit
 * produced for a location and asset class. Full location and class names are rebuilt by
 * DB.Operation on every read from the stored parent path, the name and the current culture's text
 * direction, so they follow the culture active on the calling thread.
 */
namespace AssetInspector.Logic.ViewModel
{

    using System;
    using System.ComponentModel.DataAnnotations;
    using AssetInspector.Resuorces.Auditing;
    using AssetInspector.Resuorces.Asset;
    using System.Resources;
    using AssetInspector.Resuorces.Lookup;
    using AssetInspector.Resuorces.Common;
    using AssetInspector.Logic.Utility.Culture;
    public class AuditingCycleViewModel : AssetFormViewModel
    {
        [Display(Name = "AuditingTitle", ResourceType = typeof(ResAuditing))]
        public string AuditSessionName { get; set; }
        [Display(Name = "StartDate", ResourceType = typeof(ResAuditing))]
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Nullable, so a session can exist with no end date set.
        /// </summary>
        [Display(Name = "EndDate", ResourceType = typeof(ResAuditing))]
        public DateTime? EndDate { get; set; }
        public int AuditLocationID { get; set; }
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationName { get; set; }
        public string LocationParentPath { get; set; }
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string FullLocationName => DB.Operation.GetFullLocationName(LocationParentPath, LocationName, CultureHelper.IsRighToLeft());
        [Display(Name = "AuditStatus", ResourceType = typeof(ResAuditing))]
        public int AuditStatusID { get; set; }
        [Display(Name = "AuditType", ResourceType = typeof(ResAuditing))]
        public int AuditTypeID { get; set; }
        [Display(Name = "Status", ResourceType = typeof(ResCommon))]
        public string StatusKey { get; set; }
        [Display(Name = "Status", ResourceType = typeof(ResCommon))]
        public string Status { get { if (!string.IsNullOrEmpty(StatusKey)) return new ResourceManager(typeof(ResAuditingCycleStatus)).GetString(StatusKey); return ResCommon.Error; } }
        public string CreateBy { get; set; }

        [Display(Name = "ClosedBy", ResourceType = typeof(ResCommon))]
        public string ClosedBy { get; set; }
    }

    /// <summary>
    /// Result row for one audit: found, missing and extra counts and weights for a location,
    /// inherited from BaseLocationViewModel, and an asset class.
    /// </summary>
    public class AuditingCycleResultViewModel : BaseLocationViewModel
    {
        public int FormID { get; set; }
        /// <summary>
        /// Plain text, unlike AuditingCycleViewModel.Status, which resolves a key through
        /// resources.
        /// </summary>
        public string Status { get; set; }

        public DateTime AuditDate { get; set; }

        [Display(Name = "NoOfRegisterd", ResourceType = typeof(ResAuditing))]
        public int NoOfRegisterd { get; set; }
        [Display(Name = "TotalFound", ResourceType = typeof(ResAuditing))]
        public int TotalFound { get; set; }
        [Display(Name = "InPlaceFound", ResourceType = typeof(ResAuditing))]
        public int InPlaceFound { get; set; }
        [Display(Name = "NotInPlace", ResourceType = typeof(ResAuditing))]
        public int NotInPlace { get; set; }
        [Display(Name = "MissiongCount", ResourceType = typeof(ResAuditing))]
        public int MissiongCount { get; set; }
        [Display(Name = "ExtraCount", ResourceType = typeof(ResAuditing))]
        public int ExtraCount { get; set; }
        [Display(Name = "WeightOfRegisterd", ResourceType = typeof(ResAuditing))]
        public decimal WeightOfRegisterd { get; set; }
        [Display(Name = "WeightFound", ResourceType = typeof(ResAuditing))]
        public decimal WeightOfFound { get; set; }
        [Display(Name = "WeightMissing", ResourceType = typeof(ResAuditing))]
        public decimal WeightOfLost { get; set; }

        /// <summary>
        /// Nullable, so a class can have no parent id.
        /// </summary>
        public int? ParentClassID { get; set; }
        public int ClassID { get; set; }
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string ClassCode { get; set; }
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string ClassName { get; set; }
        public string ParentClassPath { get; set; }
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string FullClassName => DB.Operation.GetFullClassName(ParentClassPath, ClassName, CultureHelper.IsRighToLeft());
        [Display(Name = "AssetClassPhoto", ResourceType = typeof(ResAsset))]
        public string ClassPhoto { get; set; }
    }
}
