/*
 * Extends ReaderViewModel, and through it HardwareViewModel, with login credentials, an
 * attenuation level and separate thresholds for channels A and B; every other reader, address and
 * location field is inherited.
 */
using AssetInspector.Resuorces.Hardware;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace AssetInspector.Logic.ViewModel
{
    [ExcludeFromCodeCoverage]
    public class RFIDActiveReaderViewModel : ReaderViewModel
    {
        [Display(Name = "UserName", ResourceType = typeof(ResHardware))]
        public string UserName { get; set; }

        [Display(Name = "Password", ResourceType = typeof(ResHardware))]
        public string Password { get; set; }

        [Display(Name = "Attenuation", ResourceType = typeof(ResHardware))]
        public int Attenuation { get; set; }

        /// <summary>
        /// The channel A and B thresholds are independent integers, each labelled from its own
        /// ResHardware key.
        /// </summary>
        [Display(Name = "ChannelAThreshold", ResourceType = typeof(ResHardware))]
        public int ChannelAThreshold { get; set; }

        [Display(Name = "ChannelBThreshold", ResourceType = typeof(ResHardware))]
        public int ChannelBThreshold { get; set; }

    }
}
