/*
 * Holds a maintenance plan's name, its period and audit text for display and editing; only the
 * name is required, and the added date is kept as preformatted text.
 */
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Messages;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.ViewModel
{
    public class MaintenanceViewModel
    {
        public int MaintenancePlanID { get; set; }
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "MaintenancePlanName", ResourceType = typeof(ResCommon))]
        public string MaintenancePlanName { get; set; }
        [Display(Name = "MaintenancePlanPeriod", ResourceType = typeof(ResCommon))]
        public int MaintenancePlanPeriodPerDay { get; set; }
        [Display(Name = "AddDate", ResourceType = typeof(ResCommon))]
        public string AddedDate { get; set; }
        [Display(Name = "AddedBy", ResourceType = typeof(ResCommon))]
        public string AddedBy { get; set; }
    }
}
