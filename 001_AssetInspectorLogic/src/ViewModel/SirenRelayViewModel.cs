/*
 * Adds a title, a password and a siren count to the IP, port and switch fields inherited from
 * HardwareViewModel.
 */
using AssetInspector.Resuorces.Hardware;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace AssetInspector.Logic.ViewModel
{
    [ExcludeFromCodeCoverage]
    public class SirenRelayViewModel : HardwareViewModel
    {
        [Display(Name = "Title", ResourceType = typeof(ResHardware))]
        public string Title { get; set; }

        [Display(Name = "Password", ResourceType = typeof(ResHardware))]
        public string Password { get; set; }

        [Display(Name = "SirenCount", ResourceType = typeof(ResHardware))]
        public int SirenCount { get; set; }
    }
}
