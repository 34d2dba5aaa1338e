/*
 * Form model for one depreciation period under a plan: title, start and end dates, an optional
 * depreciation date, and who added the period and when. StratDate and EndDate carry Required and
 * Date data-type annotations with fixed English messages, and their labels come from resources.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Resources;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Asset;

namespace AssetInspector.Logic.ViewModel
{
    public class DepreciationPeriodsViewModel 
    {
        #region Properties

        public int DepreciationPlanID { get; set; }

        [Display(Name = "Title", ResourceType = typeof(ResCommon))]
        public string Title { get; set; }

        /// <summary>
        /// DateTime is not nullable, so [Required] cannot detect an unset value here; an unset date
        /// is DateTime.MinValue and passes this check.
        /// </summary>
        [DataType(DataType.Date, ErrorMessage = "lolo")]
        [Required(ErrorMessage = "Pick a date from Kendo Date Picker")]
        [Display(Name = "StratDate", ResourceType = typeof(ResCommon))]
        public DateTime StratDate { get; set; }


        [DataType(DataType.Date, ErrorMessage = "lolo")]
        [Required(ErrorMessage = "Pick a date from Kendo Date Picker")]
        [Display(Name = "EndDate", ResourceType = typeof(ResCommon))]
        public DateTime EndDate { get; set; }


        [Display(Name = "DepreciationDate", ResourceType = typeof(ResAsset))]
        public DateTime? DepreciationDate { get; set; }


        [Display(Name = "AddedBy", ResourceType = typeof(ResCommon))]
        public string AddedBy { get; set; }
      

        [Display(Name = "AddDate", ResourceType = typeof(ResCommon))]
        public DateTime AddedDate { get; set; }
        #endregion
    }
}
