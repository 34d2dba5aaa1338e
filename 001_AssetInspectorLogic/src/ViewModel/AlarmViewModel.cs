/*
 * Holds one alarm row for display, mixing stored values with getters computed on each read. The
 * alarm type and close reason texts come from resource lookups keyed by stored key strings. The
 * full location name is built from the parent path, the name and the current culture's text
 * direction. DeviceAlarmViewModel and TagAlarmViewModel extend it.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Hardware;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.Monitor;
using System;
using System.ComponentModel.DataAnnotations;
using System.Resources;

namespace AssetInspector.Logic.ViewModel
{
    public class AlarmViewModel
    {
        public Guid AlarmID { get; set; }
        [Display(Name = "AlarmDate", ResourceType = typeof(ResMonitor))]
        public DateTime AlarmDate { get; set; }
        [Display(Name = "AlarmDate", ResourceType = typeof(ResMonitor))]
        public string AlarmDateStr { get { return AlarmDate.ToString("dd-MMMM HH:mm:ss"); } set { } }
        public int? UserID { get; set; }
        public int? ClosedByID { get; set; }
        [Display(Name = "ClosedBy", ResourceType = typeof(ResMonitor))]
        public string ClosedBy { get; set; }
        public int? ClosedReasonID { get; set; }
        public string ClosedReasonKey { get; set; }
        [Display(Name = "ClosedReason", ResourceType = typeof(ResMonitor))]
        public string ClosedReason { get { if (string.IsNullOrEmpty(ClosedReasonKey)) { return ""; } else { return new ResourceManager(typeof(ResCloseReason)).GetString(ClosedReasonKey); } } }
        [Display(Name = "CloseDate", ResourceType = typeof(ResMonitor))]
        public string CloseDate { get; set; }
        [Display(Name = "OwnerUser", ResourceType = typeof(ResMonitor))]
        public string UserName { get; set; }
        [Display(Name = "AlarmType", ResourceType = typeof(ResMonitor))]
        public string AlarmType { get { if (string.IsNullOrEmpty(AlarmTypeKey)) { return ""; } else { return new ResourceManager(typeof(ResAlarmType)).GetString(AlarmTypeKey); } } }
        public string AlarmTypeKey { get; set; }
        [Display(Name = "AlarmType", ResourceType = typeof(ResMonitor))]
        public int AlarmTypeID { get; set; }
        [Display(Name = "LocationName", ResourceType = typeof(ResHardware))]
        public string LocationName { get; set; }
        public string LocationParentPath { get; set; }
        [Display(Name = "LocationName", ResourceType = typeof(ResHardware))]
        public int LocationID { get; set; }
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string FullLocationName
        {
            get
            {
                // Computed on every read, so it follows the culture in effect when the value is
                // read, not when the row was filled.
                return Operation.GetFullLocationName(LocationParentPath, LocationName, CultureHelper.IsRighToLeft());
            }
        }
        [Display(Name = "AssetClass", ResourceType = typeof(ResAsset))]
        public int? ClassID { get; set; }
        [Display(Name = "ZoneName", ResourceType = typeof(ResMonitor))]
        public string ZoneName { get; set; }
        public int CreatorTypeID { get; set; }
        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public int TagCodeID { get; set; }
    }
}
