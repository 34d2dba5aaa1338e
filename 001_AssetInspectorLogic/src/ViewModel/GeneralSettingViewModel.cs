/*
 * Carries the general settings form: an alarm repetition count, a security level and two on/off
 * switches, each labelled from ResSettings resources.
 */
using System.ComponentModel.DataAnnotations;
using AssetInspector.Resuorces.Settings;
using AssetInspector.Resuorces.Common;
using AssetInspector.Logic.Validator;

namespace AssetInspector.Logic.ViewModel
{
    public class GeneralSettingViewModel
    {
        /// <summary>
        /// No range is enforced on AlarmRepetatin or SecurityLevel here; any int is accepted.
        /// </summary>
        [Display(Name = "AlarmRepetatin", ResourceType = typeof(ResSettings))]
        public int AlarmRepetatin { get; set; }
        [Display(Name = "SecurityLevel", ResourceType = typeof(ResSettings))]
        public int SecurityLevel { get; set; }
        [Display(Name = "SecurityLevel", ResourceType = typeof(ResSettings))]
        public bool StatisticsBar { get; set; }

        [Display(Name = "TrackUser", ResourceType = typeof(ResSettings))]
        public bool TrackUser { get; set; }
    }
}
