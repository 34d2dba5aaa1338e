/*
 * Row shapes for process statistics charts, holding counts per process, per user and per location,
 * plus a pie slice of proved counts with its percentage. The location row builds its full name on
 * read from a parent path and the current culture's direction.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;

namespace AssetInspector.Logic.ViewModel
{
    public class ProcessStatistics
    {
        public class ProcessGraph
        {
            public int ProcessID { get; set; }
            public string ProcessName { get; set; }
            public int Count { get; set; }
            public string color { get; set; }
        }
        public class ProvedPieGraph
        {
            public int ProvedID { get; set; }
            public string ProvedName { get; set; }
            public int ProvedCount { get; set; }
            public string color { get; set; }
            public decimal ProvedPercentage { get; set; }
            /// <summary>
            /// Formats ProvedPercentage with "0.##" in the current culture, which keeps at most two
            /// decimals and drops trailing zeros, so 66.666 shows as "66.67" and 50 as "50".
            /// </summary>
            public string ShowPercentage { get { return ProvedPercentage.ToString("0.##"); } }

        }
        public class ProcessUsersGraph
        {
            public int ProUserID { get; set; }
            public string ProUserName { get; set; }
            public int Count { get; set; }
            public string color { get; set; }
        }
        public class LocationsProcessGraph
        {
            public int LocProcessID { get; set; }
            public string LocProcessName { get; set; }
            public decimal Count { get; set; }
            public string color { get; set; }
            public string LocProcessParentPath { get; set; }
            public string FullLocationName { get {return Operation.GetFullLocationName(LocProcessParentPath, LocProcessName, CultureHelper.IsRighToLeft()); } }
        }

    }
}
