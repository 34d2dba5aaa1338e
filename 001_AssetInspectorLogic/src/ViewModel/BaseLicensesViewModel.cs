/*
 * Describes a location together with its license request data, and serves as the base for
 * BranchViewModel and LicensesViewModel. Location fields are plain stored values; only
 * FullLocationName is computed, on each read, from the parent path, the name and whether the
 * current culture is right-to-left.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Hardware;
using System;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.ViewModel
{
    public class BaseLicensesViewModel
    {
        [Display(Name = "LocationName", ResourceType = typeof(ResHardware))]
        public string LocationName { get; set; }
        public string LocationParentPath { get; set; }
        public int? LocationID { get; set; }
        [Display(Name = "LocationCode", ResourceType = typeof(ResCommon))]
        public string LocationCode { get; set; }
        public int? ParentLocationID { get; set; }
        /// <summary>
        /// A stored flag for whether the location has child locations; nothing in this class
        /// derives it.
        /// </summary>
        public bool hasChildren { get; set; }
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string FullLocationName
        {
            get
            {
                return Operation.GetFullLocationName(LocationParentPath, LocationName, CultureHelper.IsRighToLeft());
            }
        }
        public int? LicensesID { get; set; }
        [Display(Name = "MacCode", ResourceType = typeof(ResCommon))]
        public string MacCode { get; set; }
        [Display(Name = "MachineName", ResourceType = typeof(ResCommon))]
        public string MachineName { get; set; }
        [Display(Name = "MachineDesc", ResourceType = typeof(ResCommon))]
        public string MachineDesc { get; set; }
        [Display(Name = "SystemKey", ResourceType = typeof(ResCommon))]
        public string SystemKey { get; set; }
        [Display(Name = "License", ResourceType = typeof(ResCommon))]
        public string Message { get; set; }
        /// <summary>
        /// Both dates are nullable, so a missing request or approval time reads as null.
        /// </summary>
        public DateTime? RequestedDate { get; set; }
        public DateTime? ApprovedDate { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// Null when no approving user is recorded.
        /// </summary>
        public int? ApprovedByUserID { get; set; }
    }
}
