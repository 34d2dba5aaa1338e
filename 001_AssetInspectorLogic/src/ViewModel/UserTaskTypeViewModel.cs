/*
 * Links a user to a process type, given by ServiceID and ServiceTitle, with the user's name, email
 * and full name, a SelectedUsers string and an IsAuthorized flag.
 */
using System.ComponentModel.DataAnnotations;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Lookup;

using AssetInspector.Resuorces.User;

namespace AssetInspector.Logic.ViewModel
{
    public class UserTaskTypeViewModel : BaseViewModel
    {
        [Display(Name = "ProcessType", ResourceType = typeof(ResUser))]
        public int ServiceID { get; set; }
        public string ServiceTitle { get; set; }
        /// <summary>
        /// UserID and UserName share the UserName label key; neither is derived from the other in
        /// this class.
        /// </summary>
        [Display(Name = "UserName", ResourceType = typeof(ResUser))]
        public int UserID { get; set; }
        [Display(Name = "SelectedUsers", ResourceType = typeof(ResCommon))]
        public string SelectedUsers { get; set; }
        [Display(Name = "UserName", ResourceType = typeof(ResUser))]
        public string UserName { get; set; }
        [Display(Name = "Email", ResourceType = typeof(ResUser))]
        public string Email { get; set; }
        [Display(Name = "FullName", ResourceType = typeof(ResUser))]
        public string FullName { get; set; }
        [Display(Name = "Active", ResourceType = typeof(ResUser))]
        public bool IsAuthorized { get; set; }
    }
}
