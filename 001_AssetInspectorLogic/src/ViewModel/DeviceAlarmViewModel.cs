/*
 * Extends the alarm row with hardware details: an id, an IP address, and a type name resolved from
 * HardwareTypeKey.
 */
using AssetInspector.Resuorces.Hardware;
using System.ComponentModel.DataAnnotations;
using System.Resources;

namespace AssetInspector.Logic.ViewModel
{
    public class DeviceAlarmViewModel : AlarmViewModel
    {
        public int HardwareID { get; set; }
        [Display(Name = "HardwareIP", ResourceType = typeof(ResHardware))]
        public string HardwareIP { get; set; }
        public string HardwareTypeKey { get; set; }
        [Display(Name = "HardwareType", ResourceType = typeof(ResHardware))]
        public string HardwareType { get { if (string.IsNullOrEmpty(HardwareTypeKey)) { return string.Empty; } else { return new ResourceManager(typeof(ResHardwareType)).GetString(HardwareTypeKey); } } }
    }
}
