/*
 * Carries one auditing cycle choice and its display name; the id is nullable, so having no cycle
 * can be told apart from cycle zero.
 */
using AssetInspector.Logic.Validator;
using AssetInspector.Resuorces.Asset;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.ViewModel.Auditing
{
    public class AuditingTypeViewModel
    {
        [Display(Name = "AuditingCycle", ResourceType = typeof(ResAsset))]
        public int? AuditingCycleID { get; set; }

        [Display(Name = "AuditingCycle", ResourceType = typeof(ResAsset))]
        public string AuditingCycleName { get; set; }
    }
}
