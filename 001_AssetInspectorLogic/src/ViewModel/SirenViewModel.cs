/*
 * Describes one siren for lists and forms: its relay link, port, active state, notes and inherited
 * location data, plus a group of relay-side fields such as title, related hardware and location
 * count. ShowIsActive turns the IsActive flag into localized Yes or No text for display.
 */
using AssetInspector.Resuorces.Hardware;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace AssetInspector.Logic.ViewModel
{
    [ExcludeFromCodeCoverage]
    public class SirenViewModel : BaseLocationViewModel
    {
        public int SirenID { get; set; }

        public string SirenRealyID { get; set; }

        [Display(Name = "SirenRelay", ResourceType = typeof(ResHardware))]
        public string SirenRelayIP { get; set; }

        [Display(Name = "Port", ResourceType = typeof(ResHardware))]
        public string Port { get; set; }

        [Display(Name = "IsActive", ResourceType = typeof(ResHardware))]
        public bool IsActive { get; set; }

        [Display(Name = "ShowIsActive", ResourceType = typeof(ResHardware))]
        string _ShowIsActive = "";
        public string ShowIsActive
        {
            get
            {
                // Recomputed from IsActive on each read, so it always matches the flag. The text
                // comes from ResHardware.Yes or ResHardware.No in the current culture.
                return _ShowIsActive = IsActive ? ResHardware.Yes : ResHardware.No;
            }
        }

        [Display(Name = "PortID", ResourceType = typeof(ResHardware))]
        public string PortID { get; set; }

        [Display(Name = "Notes", ResourceType = typeof(ResHardware))]
        public string Notes { get; set; }

        #region Siren Relay
        [Display(Name = "Title", ResourceType = typeof(ResHardware))]
        public string Title { get; set; }

        [Display(Name = "IsRelatedToHardware", ResourceType = typeof(ResHardware))]
        public bool IsRelatedToHardware { get; set; }

        /// <summary>
        /// RelatedHardwareID is held as a string and takes its label from the ReaderIP resource
        /// key.
        /// </summary>
        [Display(Name = "ReaderIP", ResourceType = typeof(ResHardware))]
        public string RelatedHardwareID { get; set; }

        [Display(Name = "Port", ResourceType = typeof(ResHardware))]
        public string HardwarePort { get; set; }

        [Display(Name = "LocationCount", ResourceType = typeof(ResHardware))]
        public int LocationCount { get; set; }
        #endregion
    }
}
