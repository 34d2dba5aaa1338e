/*
 * Links a user name to a group name with the date the link was added, all labelled from ResUser
 * and ResCommon resources.
 */
using System;
using System.ComponentModel.DataAnnotations;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.User;

namespace AssetInspector.Logic.ViewModel
{
    public class UserGroupViewModel
    {
        [Display(Name = "UserName", ResourceType = typeof(ResUser))]
        public string UserName { get; set; }
        [Display(Name = "GroupName", ResourceType = typeof(ResUser))]
        public string GroupName { get; set; }
        [Display(Name = "AddDate", ResourceType = typeof(ResCommon))]
        public DateTime AddDate { get; set; }
    }
}
