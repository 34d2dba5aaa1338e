/*
 * Records one lite privilege for a group or user, with an optional parent privilege, a checked
 * flag, a title, the user's full name and a SelectedPrivlage string.
 */
using System.ComponentModel.DataAnnotations;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.User;
using AssetInspector.Resuorces.Asset;

namespace AssetInspector.Logic.ViewModel
{
    public class UserLitePrivilageViewModel
    {
        [Display(Name = "GroupName", ResourceType = typeof(ResUser))]
        public int SystemGroupID { get; set; }
        [Display(Name = "UserName", ResourceType = typeof(ResUser))]
        public int UserID { get; set; }
        public int LitePrivilageID { get; set; }
        /// <summary>
        /// LiteParentPrivilageID is nullable, so a privilege can have no parent.
        /// </summary>
        public int? LiteParentPrivilageID { get; set; }
        public string SelectedPrivlage { get; set; }
        [Display(Name = "IsFavorite", ResourceType = typeof(ResAsset))]
        public bool IsChecked { get; set; }
        public string Title { get; set; }
        public string UserFullName { get; set; }

    }
}
