/*
 * Extends the location model with a zone id, a selected-locations string, checked and half-checked
 * flags and a title, carrying each location row's selection state for a zone.
 */
using AssetInspector.Resuorces.User;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.ViewModel
{
    public class ZoneLocationViewModel : LocationViewModel
    {
        [Display(Name = "UserName", ResourceType = typeof(ResUser))]
        public int ZoneID { get; set; }
        [Display(Name = "SelectedLocations", ResourceType = typeof(AssetInspector.Resuorces.Common.ResCommon))]
        public string SelectedLocations { get; set; }
        public bool IsChecked { get; set; }
        public bool IsHalfChecked { get; set; }
        public string Title { get; set; }
    }
}
