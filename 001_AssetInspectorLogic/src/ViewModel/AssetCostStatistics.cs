/*
 * Nested data holders for cost charts: pie slices by cost type and cost totals per location,
 * classification and guardian, each with a display color. Full location and class names are
 * computed on read from the parent path and the current text direction.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;

namespace AssetInspector.Logic.ViewModel
{
    public class AssetCostStatistics
    {
        public class AssetCostPieGraph
        {
            public int AssetCostID { get; set; }
            public string AssetCostName { get; set; }
            public int AssetCostCount { get; set; }
            public decimal AssetCostPercentage { get; set; }
            /// <summary>
            /// Formats with up to two decimals and no trailing zeros in the current culture: 33.333
            /// shows as 33.33, 12.5 as 12.5 and 40 as 40.
            /// </summary>
            public string ShowPercentage { get { return AssetCostPercentage.ToString("0.##"); } }
        }
        public class LocationsCostGraph
        {
            public int LocCostID { get; set; }
            public string LocCostName { get; set; }
            public decimal Cost { get; set; }
            public string color { get; set; }
            public string CostLocationParentPath { get; set; }
            public string FullLocationName
            {
                // Recomputed on every read, so it follows the text direction of the culture active
                // at that moment.
                get { return Operation.GetFullLocationName(CostLocationParentPath, LocCostName, CultureHelper.IsRighToLeft()); }
            }
        }
        public class ClassCostGraph
        {
            public int ClassID { get; set; }
            public string ClassName { get; set; }
            public decimal Cost { get; set; }
            public string color { get; set; }
            public string ClassParentPath { get; set; }
            public string FullClassName
            {
                get { return Operation.GetFullClassName(ClassParentPath, ClassName, CultureHelper.IsRighToLeft()); }
            }
        }
        public class GuardianCostGraph
        {
            public int GuardianID { get; set; }
            public string GuardianName { get; set; }
            public decimal Cost { get; set; }
            public string color { get; set; }
        }
    }
}
