/*
 * Nested data holders for asset count charts and lists. They cover counts by classification and
 * location, pie slices by tag type, tracking and asset state, and counts per location type and
 * classification level. Display names come from parent paths or from resource lookups made on
 * read.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Resuorces.Lookup;
using System.Resources;

namespace AssetInspector.Logic.ViewModel
{
    public class AssetStatistics
    {
        public class AssetClassGraph
        {
            public int ClassID { get; set; }
            public string ClassName { get; set; }
            public int Count { get; set; }
            public string color { get; set; }
            public string ClassParentPath { get; set; }
            public string FullClassName
            {
                // Built on each read from the parent path, the class name and the current
                // right-to-left flag, so it follows the active culture.
                get { return Operation.GetFullClassName(ClassParentPath, ClassName, CultureHelper.IsRighToLeft()); }
            }
        }
        public class AssetQuantLocation
        {
            public int LocationID { get; set; }
            public string LocationName { get; set; }
            public int Count { get; set; }
            public string color { get; set; }
            public string LocationParentPath { get; set; }
            public string FullLocationName
            {
                // Combined the same way from the location's parent path and name each time it is
                // read.
                get { return Operation.GetFullLocationName(LocationParentPath, LocationName, CultureHelper.IsRighToLeft()); }
            }
        }
        public class TagTypePieGraph
        {
            public int TypeID { get; set; }
            public string TypeNameKey { get; set; }
            public string TypeName
            {
                get
                {

                    // A new ResourceManager is built on every read and resolves the key in the
                    // current UI culture. An unknown key gives null, and a null key throws.
                    ResourceManager rmtype = new ResourceManager(typeof(ResTagType));
                    return rmtype.GetString(TypeNameKey);
                }
            }
            public int Count { get; set; }
            public decimal Percentage { get; set; }
            /// <summary>
            /// Shows up to two decimals without trailing zeros, so 25.5 shows as 25.5 and 50 as 50.
            /// </summary>
            public string ShowPercentage { get { return Percentage.ToString("0.##"); } }
        }
        public class TrackedPieGraph
        {
            public int TrackID { get; set; }
            public string TrackName { get; set; }
            public int TrackCount { get; set; }
            public decimal TrackPercentage { get; set; }
            public string ShowPercentage { get { return TrackPercentage.ToString("0.##"); } }
        }

        public class AssetStatePieGraph
        {
            public int StateID { get; set; }
            public string StateNameKey { get; set; }
            public string StateName
            {
                get
                {
                    // Same per-read lookup as TagTypePieGraph.TypeName, but against the asset
                    // state resources, so StateNameKey must be set before StateName is read.
                    ResourceManager rmtype = new ResourceManager(typeof(ResAssetState));
                    return rmtype.GetString(StateNameKey);
                }
            }
            public int StateCount { get; set; }
            public decimal StatePercentage { get; set; }
            public string ShowPercentage { get { return StatePercentage.ToString("0.##"); } }
        }
        /// <summary>
        /// Count of items for one location type, with the name carried exactly as given.
        /// </summary>
        public class LocationTypesList
        {
            public int LocationTypeID { get; set; }
            public string LocationTypeName { get; set; }
            public int LocationTypeCount { get; set; }
        }
        public class ClassificationLevelsList
        {
            public int LevelID { get; set; }
            public string LevelName { get; set; }
            public int LevelCount { get; set; }
        }
    }
}
