/*
 * Carries one antenna's settings between the data layer and a form. These are its name, transmit
 * and receive values, function, the reader and port it is wired to, connection state, reference
 * tag and threshold. Location fields come from BaseLocationViewModel. Each labelled property takes
 * its caption from a ResHardware key, so the label text follows the resource culture.
 */
using AssetInspector.Resuorces.Hardware;
using AssetInspector.Resuorces.Messages;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;

namespace AssetInspector.Logic.ViewModel
{
    [ExcludeFromCodeCoverage]
    public class AntenaaViewModel : BaseLocationViewModel
    {
        public int AntennaID { get; set; }

        /// <summary>
        /// Required makes validation reject a null or empty name, reporting the RequiredField text
        /// from ResErrorMessage.
        /// </summary>
        [Display(Name = "AntennaName", ResourceType = typeof(ResHardware))]
        [Required(ErrorMessageResourceType =typeof(ResErrorMessage), ErrorMessageResourceName ="RequiredField")]
        public string AntennaName { get; set; }

        [Display(Name = "AntennaTx", ResourceType = typeof(ResHardware))]
        public double AntennaTx { get; set; }

        [Display(Name = "AntennaRx", ResourceType = typeof(ResHardware))]
        public double AntennaRx { get; set; }

        /// <summary>
        /// Holds the function as a resource key beside the numeric AntennaFunctionID below, and has
        /// no Display label of its own.
        /// </summary>
        public string AntennaFunctionKey { get; set; }

        [Display(Name = "AntennaFunction", ResourceType = typeof(ResHardware))]
        public int AntennaFunctionID { get; set; }

        [Display(Name = "ConnectedReaderID", ResourceType = typeof(ResHardware))]
        public int ConnectedReaderID { get; set; }

        [Display(Name = "ReaderIP", ResourceType = typeof(ResHardware))]
        public string ReaderIP { get; set; }

        [Display(Name = "ConnectedPort", ResourceType = typeof(ResHardware))]
        public int ConnectedPort { get; set; }

        [Display(Name = "IsConnected", ResourceType = typeof(ResHardware))]
        public bool IsConnected { get; set; }

        [Display(Name = "ReferenceTagID", ResourceType = typeof(ResHardware))]
        public string ReferenceTagID { get; set; }

        [Display(Name = "AntennaThreshold", ResourceType = typeof(ResHardware))]
        public int AntennaThreshold { get; set; }
        System.Resources.ResourceManager resMngr = new System.Resources.ResourceManager(typeof(ResAntennaFunction));

    }
}
