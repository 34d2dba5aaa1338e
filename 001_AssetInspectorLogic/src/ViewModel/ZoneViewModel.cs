/*
 * Describes a zone with its counts of locations, hardware and assets, its activation state and
 * audit fields, labelled from ResMonitor and ResCommon.
 */
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Monitor;
using System;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.ViewModel
{
    public class ZoneViewModel
    {
        [Display(Name = "ZoneID", ResourceType = typeof(ResMonitor))]
        public int ZoneID { get; set; }
        [Display(Name = "ZoneName", ResourceType = typeof(ResMonitor))]
        public string ZoneName { get; set; }
        /// <summary>
        /// The counts are plain ints set by the caller; nothing here computes them, and an unset
        /// count reads as 0.
        /// </summary>
        [Display(Name = "ZoneLocationCount", ResourceType = typeof(ResMonitor))]
        public int ZoneLocationCount { get; set; }
        [Display(Name = "HardwareCount", ResourceType = typeof(ResMonitor))]
        public int HardwareCount { get; set; }
        [Display(Name = "AssetCount", ResourceType = typeof(ResMonitor))]
        public int AssetCount { get; set; }
        /// <summary>
        /// IsActivated defaults to false when not set.
        /// </summary>
        [Display(Name = "Activate", ResourceType = typeof(ResCommon))]
        public bool IsActivated { get; set; }
        [Display(Name = "AddedBy", ResourceType = typeof(ResCommon))]
        public string AddedBy { get; set; }
        [Display(Name = "UpdatedBy", ResourceType = typeof(ResCommon))]
        public string UpdatedBy { get; set; }
        /// <summary>
        /// Both dates are non-nullable, so an unset value reads as DateTime.MinValue rather than
        /// null.
        /// </summary>
        [Display(Name = "UpdatedDate", ResourceType = typeof(ResCommon))]
        public DateTime LastUpdateDate { get; set; }
        [Display(Name = "AddDate", ResourceType = typeof(ResCommon))]
        public DateTime AddedDate { get; set; }
    }
}
