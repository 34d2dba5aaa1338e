/*
 * Holds the IP, port, switch link and active flag that ReaderViewModel and SirenRelayViewModel
 * inherit and extend, with location data coming from BaseLocationViewModel.
 */
using AssetInspector.Resuorces.Hardware;
using AssetInspector.Resuorces.Messages;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace AssetInspector.Logic.ViewModel
{
    [ExcludeFromCodeCoverage]
    public class HardwareViewModel: BaseLocationViewModel
    {
        public int HardwareID { get; set; }

        /// <summary>
        /// HardwareIP is the only required field in this class, and an empty value fails validation
        /// with the RequiredField message.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage),
            ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "HardwareIP", ResourceType = typeof(ResHardware))]
        public string HardwareIP { get; set; }

        [Display(Name = "HardwarePort", ResourceType = typeof(ResHardware))]
        public int HardwarePort { get; set; }

        [Display(Name = "SwitchID", ResourceType = typeof(ResHardware))]
        public int SwitchID { get; set; }

        [Display(Name = "SwitchIP", ResourceType = typeof(ResHardware))]
        public string SwitchIP { get; set; }

        [Display(Name = "SwitchPort", ResourceType = typeof(ResHardware))]
        public string SwitchPort { get; set; }

        [Display(Name = "IsActive", ResourceType = typeof(ResHardware))]
        public bool IsActive { get; set; }
    }
}
