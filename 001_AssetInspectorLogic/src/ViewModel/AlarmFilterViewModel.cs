/*
 * Carries alarm search criteria: optional alarm-date and close-date ranges, where an unset bound
 * stays null, plus location, asset class and tag identifiers.
 */
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Hardware;
using System;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.ViewModel
{
    public class AlarmFilterViewModel
    {
        public DateTime? AlarmDateFrom { get; set; }
        public DateTime? AlarmDateTo { get; set; }
        public DateTime? CloseDateFrom { get; set; }
        public DateTime? CloseDateTo { get; set; }
        /// <summary>
        /// LocationID and TagCodeID are non-nullable, so an unset value reads as 0; ClassID stays
        /// null instead.
        /// </summary>
        [Display(Name = "LocationName", ResourceType = typeof(ResHardware))]
        public int LocationID { get; set; }
        [Display(Name = "AssetClass", ResourceType = typeof(ResAsset))]
        public int? ClassID { get; set; }
        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public int TagCodeID { get; set; }
    }
}
