/*
 * Holds one network switch's IP, login and telnet credentials, notes and a hardware count, with
 * location fields inherited from BaseLocationViewModel.
 */
using AssetInspector.Resuorces.Hardware;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace AssetInspector.Logic.ViewModel
{
    [ExcludeFromCodeCoverage]
    public class SwitchViewModel : BaseLocationViewModel
    {
        public int SwitchID { get; set; }

        [Display(Name = "SwitchIP", ResourceType = typeof(ResHardware))]
        public string SwitchIP { get; set; }

        [Display(Name = "UserName", ResourceType = typeof(ResHardware))]
        public string UserName { get; set; }

        [Display(Name = "Password", ResourceType = typeof(ResHardware))]
        public string Password { get; set; }

        [Display(Name = "TelNetPassword", ResourceType = typeof(ResHardware))]
        public string TelNetPassword { get; set; }

        [Display(Name = "Notes", ResourceType = typeof(ResHardware))]
        public string Notes { get; set; }

        /// <summary>
        /// HardwareCount is a plain settable number, and nothing in this class derives it from
        /// other fields.
        /// </summary>
        [Display(Name = "HardwareCount", ResourceType = typeof(ResHardware))]
        public int HardwareCount { get; set; }
    }
}
