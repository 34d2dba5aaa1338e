/*
 * Pairs a user with an alarm type and the channels the alarm reaches them by. Map, web, email and
 * SMS each have a boolean switch and a matching SelectedUserFor* string.
 */
using System.ComponentModel.DataAnnotations;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.User;

namespace AssetInspector.Logic.ViewModel
{
    public class UserAlarmViewModel : BaseViewModel
    {
        /// <summary>
        /// AlarmTypeID and AlarmType share one label key; the name is not derived from the id here.
        /// </summary>
        [Display(Name = "AlarmType", ResourceType = typeof(ResCommon))]
        public int AlarmTypeID { get; set; }
        [Display(Name = "AlarmType", ResourceType = typeof(ResCommon))]
        public string AlarmType { get; set; }
        [Display(Name = "UserName", ResourceType = typeof(ResUser))]
        public int UserID { get; set; }
        /// <summary>
        /// The SelectedUserFor* strings are plain text that this class never parses, and only the
        /// map one has a Display label.
        /// </summary>
        [Display(Name = "SelectedUsers", ResourceType = typeof(ResCommon))]
        public string SelectedUserForMap { get; set; }
        public string SelectedUserForWeb { get; set; }
        public string SelectedUserForEmail { get; set; }
        public string SelectedUserForSMS { get; set; }
        [Display(Name = "UserName", ResourceType = typeof(ResUser))]
        public string UserName { get; set; }
        [Display(Name = "Email", ResourceType = typeof(ResUser))]
        public string Email { get; set; }
        [Display(Name = "FullName", ResourceType = typeof(ResUser))]
        public string FullName { get; set; }
        /// <summary>
        /// The four AlarmBy* switches are independent, so any combination, including none, can be
        /// set.
        /// </summary>
        [Display(Name = "AlarmByMap", ResourceType = typeof(ResUser))]
        public bool AlarmByMap { get; set; }
        [Display(Name = "AlarmByWeb", ResourceType = typeof(ResUser))]
        public bool AlarmByWeb { get; set; }
        [Display(Name = "AlarmByEmail", ResourceType = typeof(ResUser))]
        public bool AlarmByEmail { get; set; }
        [Display(Name = "AlarmBySMS", ResourceType = typeof(ResUser))]
        public bool AlarmBySMS { get; set; }
    }
}
