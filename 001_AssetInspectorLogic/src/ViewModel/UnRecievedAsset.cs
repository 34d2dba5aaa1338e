/*
 * Extends the asset view with a form's ID, code and title. Unlike GurdianShipFormCode in the base
 * class, PenddeingFormCode is a plain settable string, not derived from the ID.
 */
using System.ComponentModel.DataAnnotations;
using AssetInspector.Resuorces.Common;

namespace AssetInspector.Logic.ViewModel
{
    public class UnRecievedAsset : AssetViewModel
    {
        public int PenddeingFormID { get; set; }

        /// <summary>
        /// پية رقم الاستمارة
        /// </summary>
        [Display(Name = "Form", ResourceType = typeof(ResCommon))]
        public string PenddeingFormCode { get; set; }

        /// <summary>
        /// پية Title
        /// </summary>

        public string PenddeingFormTitle { get; set; }

    }
}
