/*
 * Pairs a location type id with its display name; both properties carry the same label, so the id
 * field and the name field show one caption.
 */
using AssetInspector.Resuorces.Common;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.ViewModel
{
    public class LocationTypeViewModel
    {
        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public int LocationTypeID { get; set; }
        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public string LocationTypeName { get; set; }
    }
}
