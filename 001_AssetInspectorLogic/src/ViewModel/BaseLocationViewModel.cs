/*
 * Base view model carrying a location's id, code, name, parent link, type name and child flag.
 * FullLocationName builds the displayed name on each read from LocationParentPath and LocationName
 * through Operation.GetFullLocationName. The current culture's right-to-left setting decides how
 * the parts are joined.
 */
namespace AssetInspector.Logic.ViewModel
{
    using AssetInspector.DB;
    using AssetInspector.Logic.Utility.Culture;
    using AssetInspector.Resuorces.Common;
    using AssetInspector.Resuorces.Hardware;
    using System.ComponentModel.DataAnnotations;
    public class BaseLocationViewModel
    {
        [Display(Name = "LocationName", ResourceType = typeof(ResHardware))]
        public string LocationName { get; set; }
        public string LocationParentPath { get; set; }
        public int LocationID { get; set; }
        [Display(Name = "LocationCode", ResourceType = typeof(ResCommon))]
        public string LocationCode { get; set; }
        /// <summary>
        /// Nullable, so a location can have no parent id.
        /// </summary>
        public int? ParentLocationID { get; set; }
        public string LocationTypeName { get; set; }
        public bool hasChildren { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string FullLocationName => Operation.GetFullLocationName(LocationParentPath, LocationName, CultureHelper.IsRighToLeft());
    }
}
