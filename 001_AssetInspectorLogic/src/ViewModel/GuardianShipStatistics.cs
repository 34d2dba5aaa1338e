/*
 * Row shapes for guardianship statistics charts, holding asset counts per guardian as a pie slice,
 * per guardian, per location and per asset class within a guardian. The location and class rows
 * build their display names on read from a parent path and the current culture's direction.
 */
using AssetInspector.DB;

namespace AssetInspector.Logic.ViewModel
{
    public class GuardianShipStatistics
    {
       public class GuardianAssetPieGraph
        {
            public int GuardianID { get; set; }
            public string GuardianName { get; set; }
            public int GuardianCount { get; set; }
            public decimal GuardianPercentage { get; set; }
            /// <summary>
            /// Formats with "0.##" using the current culture's decimal separator, so 12.5 shows as
            /// "12.5", 33.333 as "33.33" and 40 as "40"; the stored decimal itself is not rounded.
            /// </summary>
            public string ShowPercentage { get { return GuardianPercentage.ToString("0.##"); } }

        }
        public class GuardianGraph
        {
            public int GuardianID { get; set; }
            public string GuardianName { get; set; }
            public int Count { get; set; }
            public string color { get; set; }
        }

        public class GuardianLocationsGraph
        {
            public int LocGuardID { get; set; }
            public string LocGuardName { get; set; }
            public int Count { get; set; }
            public string color { get; set; }
            public string GuardLocationParentPath { get; set; }

            public string FullLocationName { get { return Operation.GetFullLocationName(GuardLocationParentPath, LocGuardName, Utility.Culture.CultureHelper.IsRighToLeft()); } }
        }

        public class GuardiansClassGraph
        {
            public int GuardiansID { get; set; }
            public int ClassID { get; set; }
            public string ClassName { get; set; }
            public int Count { get; set; }
            public string ClassParentPath { get; set; }

            public string FullClassName { get { return Operation.GetFullClassName(ClassParentPath, ClassName, Utility.Culture.CultureHelper.IsRighToLeft()); } }
            public string color { get; set; }

        }
    }
}
