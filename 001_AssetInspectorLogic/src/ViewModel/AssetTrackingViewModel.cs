/*
 * View model for one asset tracking record. It pairs where the asset was read (location, zone and
 * date) with its registered location and its classification. Display labels come from resource
 * classes. The full location and class names, padded asset code, localized location type and
 * joined tag text are computed each time they are read. The location validators applied here
 * accept every value.
 */
using AssetInspector.Common;
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Logic.Validator;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Lookup;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Resources;

namespace AssetInspector.Logic.ViewModel
{
    public class AssetTrackingViewModel
    {
        public int AssetTrackingID { get; set; }
        public int AssetID { get; set; }
        [Display(Name = "AssetIDCode", ResourceType = typeof(ResAsset))]
        public string AssetIDCode { get { return AssetID.ToString().PadLeft(8, '0'); } }
        [Display(Name = "AssetCode", ResourceType = typeof(ResAsset))]
        public int AssetCode { get; set; }

        [Display(Name = "AssetName", ResourceType = typeof(ResAsset))]
        public string AssetName { get; set; }

        [LocationValidator]
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public Int32 LocationID { get; set; }
        public Nullable<Int32> ZoneID { get; set; }

        [Display(Name = "Date", ResourceType = typeof(ResCommon))]
        public DateTime Date { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationCode { get; set; }
        public string LocationParentPath { get; set; }

        [LocationValidator]
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationName { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string FullLocationName
        {
            // Recomputed on each read from the parent path, the name and the current text
            // direction.
            get { return Operation.GetFullLocationName(LocationParentPath, LocationName, CultureHelper.IsRighToLeft()); }
        }

        public string LocationTypeKey { get; set; }

        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public int LocationTypeID { get; set; }
        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public string LocationTypeName
        {
            get
            {
                // With a key, the name is looked up in the location type resources for the current
                // UI culture. A null or empty key shows the common error text instead.
                if (!String.IsNullOrEmpty(LocationTypeKey))
                    return new System.Resources.ResourceManager(typeof(ResLocationType)).GetString(this.LocationTypeKey);
                return ResCommon.Error;
            }
        }


        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public Int32 ClassID { get; set; }
        public string ParentClassPath { get; set; }
        [Display(Name = "AssetClass", ResourceType = typeof(ResAsset))]
        public string ClassCode { get; set; }
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string ClassName { get; set; }

        public string ClassParentPath { get; set; }
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string FullClassName
        {
            get { return Operation.GetFullClassName(ClassParentPath, ClassName, CultureHelper.IsRighToLeft()); }
        }

        public List<String> TagList { get; set; }
        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string stringifyTagList { get { return String.Join(" - ", TagList.Select(e => Helper.FormatTag4D(e, 2))); } }

        public string TagID { get; set; }
        [Display(Name = "ManufactureSN", ResourceType = typeof(ResAsset))]
        public string ManufactureSN { get; set; }


        /// <summary>
        /// This registered location is held alongside the tracked location above.
        /// RegisterdFullLocationName combines its path and name the same way FullLocationName does.
        /// </summary>
        [Display(Name = "RegLocationName", ResourceType = typeof(ResCommon))]
        public Int32 RegisterdLocationID { get; set; }
        public string RegisterdLocationCode { get; set; }
        public string RegisterdLocationParentPath { get; set; }

        [LocationValidator]
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string RegisterdLocationName { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string RegisterdFullLocationName
        {
            get { return Operation.GetFullLocationName(RegisterdLocationParentPath, RegisterdLocationName, CultureHelper.IsRighToLeft()); }
        }
        /// <summary>
        /// These are two independent flags set from outside; nothing here keeps them consistent
        /// with each other or with the location IDs.
        /// </summary>
        public bool inSameLocation { get; set; }
        public bool inDifferntLocation { get; set; }
    }
}
