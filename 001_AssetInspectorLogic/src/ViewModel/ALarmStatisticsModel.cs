/*
 * Row shapes for alarm statistics charts, with one nested class each for alarm counts per
 * location, per alarm type as a pie slice with a percentage, and per asset class. The location and
 * class rows build their display names on read from a parent path and the current culture's
 * direction.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;

namespace AssetInspector.Logic.ViewModel
{
    public class ALarmStatisticsModel
    {
        public class LocationGraph
        {
            public int LocID { get; set; }
            public string LocName { get; set; }
            public int Count { get; set; }
            public string color { get; set; }
            public string LocParentPath { get; set; }

            /// <summary>
            /// Computed again on every read, so a change of UI culture between reads changes the
            /// result; LocParentPath and LocName must be set before it is read.
            /// </summary>
            public string FullLocationName { get { return Operation.GetFullLocationName(LocParentPath, LocName, CultureHelper.IsRighToLeft()); } }
            public int? ParentLocID { get; set; }
        }
        public class AlarmTypesPieGraph
        {
            public int AlarmTypeID { get; set; }
            public string AlarmTypeName { get; set; }
            public int AlarmTypeCount { get; set; }
            public decimal AlarmTypePercentage { get; set; }
            public string color { get; set; }

        }
        public class AlarmClassGraph
        {
            public int ClassID { get; set; }
            public string ClassName { get; set; }
            public decimal Count { get; set; }
            public string color { get; set; }
            public string ClassParentPath { get; set; }

            public string FullClassName { get { return Operation.GetFullClassName(ClassParentPath, ClassName, AssetInspector.Logic.Utility.Culture.CultureHelper.IsRighToLeft()); } }
        }

    }
}
