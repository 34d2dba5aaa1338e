/*
 * Describes one core server: its ID, IP and port, its zone, license details, registration date,
 * and connection and active flags. It has no base class, so it carries no location fields. Its
 * labels mix keys from ResHardware, ResMonitor and ResCommon.
 */
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Hardware;
using AssetInspector.Resuorces.Monitor;
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace AssetInspector.Logic.ViewModel
{
    [ExcludeFromCodeCoverage]
    public class SystemServersViewModel
    {
        [Display(Name = "CoreID", ResourceType = typeof(ResHardware))]
        public int CoreID { get; set; }

        [Display(Name = "CoreIP", ResourceType = typeof(ResHardware))]
        public string CoreIP { get; set; }

        [Display(Name = "CorePort", ResourceType = typeof(ResHardware))]
        public int CorePort { get; set; }

        /// <summary>
        /// ZoneID is a non-nullable int here, unlike ReaderViewModel's int?, so a server always
        /// holds some zone value, 0 when unset.
        /// </summary>
        [Display(Name = "ZoneID", ResourceType = typeof(ResMonitor))]
        public int ZoneID { get; set; }

        [Display(Name = "ZoneName", ResourceType = typeof(ResMonitor))]
        public string ZoneName { get; set; }

        /// <summary>
        /// MCode, LicCode and LicMSg take their labels from the MacCode, SystemKey and License keys
        /// in ResCommon.
        /// </summary>
        [Display(Name = "MacCode", ResourceType = typeof(ResCommon))]
        public string MCode { get; set; }

        [Display(Name = "SystemKey", ResourceType = typeof(ResCommon))]
        public string LicCode { get; set; }

        [Display(Name = "License", ResourceType = typeof(ResCommon))]
        public string LicMSg { get; set; }

        [Display(Name = "RegisterDate", ResourceType = typeof(ResHardware))]
        public DateTime RegisterDate { get; set; }

        [Display(Name = "IsConnected", ResourceType = typeof(ResHardware))]
        public bool IsConnected { get; set; }

        [Display(Name = "IsActive", ResourceType = typeof(ResHardware))]
        public bool IsActive { get; set; }
    }
}
