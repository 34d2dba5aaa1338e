/*
 * Extends the location model with a group id, a user id, a selected-locations string, checked and
 * half-checked flags and a title, so each location row carries selection state tied to a user and
 * group.
 */
using AssetInspector.Resuorces.User;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.ViewModel
{
    public class UserLocationViewModel : LocationViewModel
    {
        [Display(Name = "GroupName", ResourceType = typeof(ResUser))]
        public int SystemGroupID { get; set; }
        [Display(Name = "UserName", ResourceType = typeof(ResUser))]
        public int UserID { get; set; }
        [Display(Name = "SelectedLocations", ResourceType = typeof(AssetInspector.Resuorces.Common.ResCommon))]
        public string SelectedLocations { get; set; }
        /// <summary>
        /// IsChecked is labelled with the IsFavorite caption from ResAsset.
        /// </summary>
        [Display(Name = "IsFavorite", ResourceType = typeof(AssetInspector.Resuorces.Asset.ResAsset))]
        public bool IsChecked { get; set; }
        public bool IsHalfChecked { get; set; }
        public string Title { get; set; }
    }
}
