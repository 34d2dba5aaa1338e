/*
 * Describes a location row for asset reports. LocationQuantity holds the location's identity,
 * parent path and photo, plus counts and a summed cost price. These are either set directly or
 * filled by assigning AssetList, whose setter derives them from the groups it is given.
 * GeneralLocationViewModel adds one asset class to the row. Both full-name properties are computed
 * on each read by Operation from the parent path, the stored name and CultureHelper.IsRighToLeft;
 * unlike the classification report, no English name variant is consulted.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace AssetInspector.Logic.ViewModel
{
    public class LocationQuantity
    {
        public int LocationId { get; set; }

        public string LocationCode { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationName { get; set; }

        public string LocationParentPath { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string FullLocationName
        {
            get
            {
                return Operation.GetFullLocationName(LocationParentPath, LocationName, CultureHelper.IsRighToLeft());
            }
        }
        [Display(Name = "AssetCount", ResourceType = typeof(ResAsset))]
        public int AssetCount { get; set; }
        [Display(Name = "ClassCount", ResourceType = typeof(ResCommon))]
        public int ClassCount { get; set; }
        [Display(Name = "RFIDDevicesCount", ResourceType = typeof(ResCommon))]
        public int RFIDDevicesCount { get; set; }

        [Display(Name = "SumAccetCostPrice", ResourceType = typeof(ResCommon))]
        public decimal SumAccetCostPrice { get; set; }

        public int ID { get; set; }
        public string name { get; set; }
        public int row { get; set; }
        public int? ParentLocationId { get; set; }
        public Location Location { get; set; }
        public int LocationClassId { get; set; }
        public double AssetQuantity { get; set; }
        public string LocationPhoto { get; set; }
        private IEnumerable<object> assetList;
        /// <summary>
        /// The location's asset groups (AssetCount, ClassList, AssetPrice each, as AssetModel.GetAssetCreaseLocation
        /// makes them); setting them fills the asset count, class count and summed price.
        /// </summary>
        public IEnumerable<object> AssetList
        {
            get { return assetList; }
            // The setter reads each element through dynamic, so members are bound at run time and
            // a missing member throws at that point. Example: groups {AssetCount 3, ClassList [1,
            // 2], AssetPrice 100} and {AssetCount 2, ClassList [2, 5], AssetPrice null} give
            // AssetCount 5, ClassCount 3 (classes 1, 2 and 5, each counted once) and
            // SumAccetCostPrice 100, because a null price counts as 0. An empty sequence gives
            // zeros, and null throws from Sum. The sequence is enumerated three times.
            set
            {
                assetList = value;
                AssetCount = value.Sum(g => (int)((dynamic)g).AssetCount);
                ClassCount = value.SelectMany(g => (IEnumerable<int>)((dynamic)g).ClassList).Distinct().Count();
                SumAccetCostPrice = value.Sum(g => (decimal?)((dynamic)g).AssetPrice ?? 0);
            }
        }
    }
    public class GeneralLocationViewModel : LocationQuantity
    {
        public int ClassId { get; set; }

        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string ClassName { get; set; }
        [Display(Name = "ClassCode", ResourceType = typeof(ResAsset))]
        public string ClassCode { get; set; }
        public string ParentClassPath { get; set; }

        [Display(Name = "AssetClassPhoto", ResourceType = typeof(ResAsset))]
        public string ClassPhoto { get; set; }

        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string FullClassName
        {
            get
            {
                return Operation.GetFullClassName(ParentClassPath, ClassName, CultureHelper.IsRighToLeft());
            }
        }
    }
}
