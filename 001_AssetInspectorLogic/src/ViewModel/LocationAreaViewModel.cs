/*
 * Model pairing a location with an area, built on BaseViewModel, where the location and area
 * members each have ID, code or name members with localized labels.
 */
using System.ComponentModel.DataAnnotations;
using AssetInspector.Resuorces.Common;
using AssetInspector.Logic.Validator;

namespace AssetInspector.Logic.ViewModel
{
    public class LocationAreaViewModel : BaseViewModel
    {
        /// <summary>
        /// Non-nullable, so an unposted value binds as 0, and LocationValidator is applied to it.
        /// AreaID below is held as a string, not a number.
        /// </summary>
        [LocationValidator]
        [Display(Name ="LocationName", ResourceType =typeof(ResCommon))]
        public int LocationID { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationCode { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationName { get; set; }

        [Display(Name = "AreaName", ResourceType = typeof(ResCommon))]
        public string AreaID { get; set; }

        [Display(Name = "AreaName", ResourceType = typeof(ResCommon))]
        public string AreaName { get; set; }
    }
}
