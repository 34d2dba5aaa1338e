/*
 * Describes one reader for editing and display: name, connection and retry settings, send and
 * receive timeouts, type and model codes, zone assignment, session and timing values, and default
 * receive and transmit levels. It inherits the IP, port and switch fields from HardwareViewModel
 * and is the base of RFIDActiveReaderViewModel. Labels come from ResHardware, except the zone
 * fields, which use ResMonitor keys.
 */
using AssetInspector.Resuorces.Hardware;
using AssetInspector.Resuorces.Messages;
using AssetInspector.Resuorces.Monitor;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace AssetInspector.Logic.ViewModel
{
    [ExcludeFromCodeCoverage]
    public class ReaderViewModel : HardwareViewModel
    {
        /// <summary>
        /// ReaderName must be non-empty to pass validation, and the error text is the RequiredField
        /// resource.
        /// </summary>
        [Display(Name = "ReaderName", ResourceType = typeof(ResHardware))]
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        public string ReaderName { get; set; }

        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "TimeB4TryToConnect", ResourceType = typeof(ResHardware))]
        public int TimeB4TryToConnect { get; set; }

        /// <summary>
        /// IsConnected is a plain value set by whoever fills the model, and nothing in this class
        /// computes it.
        /// </summary>
        [Display(Name = "IsConnected", ResourceType = typeof(ResHardware))]
        public bool IsConnected { get; set; }

        [Display(Name = "ConnectedAntenna", ResourceType = typeof(ResHardware))]
        public int ConnectedAntenna { get; set; }

        [Display(Name = "NoOfTriesToConnectB4Disabling", ResourceType = typeof(ResHardware))]
        public int NoOfTriesToConnectB4Disabling { get; set; }

        [Display(Name = "ReceiveTimeout", ResourceType = typeof(ResHardware))]
        public int ReceiveTimeout { get; set; }

        [Display(Name = "SendTimeout", ResourceType = typeof(ResHardware))]
        public int SendTimeout { get; set; }

        [Display(Name = "ReaderType", ResourceType = typeof(ResHardware))]
        public int ReaderType { get; set; }

        [Display(Name = "ReaderModel", ResourceType = typeof(ResHardware))]
        public int ReaderModel { get; set; }

        [Display(Name = "Description", ResourceType = typeof(ResHardware))]
        public string Description { get; set; }

        /// <summary>
        /// ZoneID is nullable, so a reader can be held without any zone, and ZoneName sits beside
        /// it for display.
        /// </summary>
        [Display(Name = "ZoneID", ResourceType = typeof(ResMonitor))]
        public int? ZoneID { get; set; }

        [Display(Name = "ZoneName", ResourceType = typeof(ResMonitor))]
        public string ZoneName { get; set; }

        [Display(Name = "ReadingSession", ResourceType = typeof(ResHardware))]
        public int ReadingSession { get; set; }

        /// <summary>
        /// WorkTime and TotalTime are nullable too, so they can stay unset rather than default to
        /// zero.
        /// </summary>
        [Display(Name = "WorkTime", ResourceType = typeof(ResHardware))]
        public int? WorkTime { get; set; }

        [Display(Name = "TotalTime", ResourceType = typeof(ResHardware))]
        public int? TotalTime { get; set; }

        [Display(Name = "SearchMode", ResourceType = typeof(ResHardware))]
        public int SearchMode { get; set; }

        [Display(Name = "DefaultRx", ResourceType = typeof(ResHardware))]
        public double DefaultRx { get; set; }

        [Display(Name = "DefaultTx", ResourceType = typeof(ResHardware))]
        public double DefaultTx { get; set; }
    }
}
