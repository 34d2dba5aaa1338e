/*
 * Describes one service in a privilege hierarchy. It holds ServiceID with an optional parent, a
 * group, a sort order, localized name and description labels, an active flag, and the list of its
 * actions.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using AssetInspector.Resuorces.Common;

namespace AssetInspector.Logic.ViewModel
{
    public class SystemPrivilageViewModel : BaseViewModel
    {
        public int ServiceID { get; set; }
        /// <summary>
        /// ParentServiceID is nullable, so a service can have no parent.
        /// </summary>
        public int? ParentServiceID { get; set; }
        public int ServiceGroupID { get; set; }
        public int SortOrder { get; set; }

        [Display(Name = "ServiceName", ResourceType = typeof(ResCommon))]
        public string ServiceName { get; set; }
        [Display(Name = "ServiceDesc", ResourceType = typeof(ResCommon))]
        public string ServiceDesc { get; set; }
        public string IconPath { get; set; }
        [Display(Name = "ServiceActive", ResourceType = typeof(ResCommon))]
        public bool IsActive { get; set; }
        [Display(Name = "AddedBy", ResourceType = typeof(ResCommon))]
        public string AddedBy { get; set; }
        /// <summary>
        /// LastUpdateDate is held as a string, so any date formatting happens before it is
        /// assigned.
        /// </summary>
        [Display(Name = "UpdatedDate", ResourceType = typeof(ResCommon))]
        public string LastUpdateDate { get; set; }
        
        /// <summary>
        /// ActionList has no initializer, so it stays null until it is assigned.
        /// </summary>
        public List<SystemPrivilageActionViewModel> ActionList { get; set; }
    }
}
