/*
 * Row shapes for auditing statistics charts, holding counts per audit, per audit cycle by month
 * text, per location and per asset class, each with a color for its series. The location and class
 * rows compose their display names on read from a parent path and the current culture's direction,
 * and the cycle row turns its Date text into a DateTime.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using System;

namespace AssetInspector.Logic.ViewModel
{
    public class AuditingStatistics
    {
        public class AuditingLooseGraph
        {
            public int AuditID { get; set; }
            public string AuditName { get; set; }
            public decimal Count { get; set; }
            public string color { get; set; }
        }
        public class AuditCycleGraph
        {
            public int CycleID { get; set; }
            public string CycleName { get; set; }
            public int Count { get; set; }
            public string Date { get; set; }
            public string Color { get; set; }
            /// <summary>
            /// Parses "1-" followed by Date with the current culture on every read, so a Date of
            /// "03-2024" is parsed as "1-03-2024"; a null or unparsable Date throws
            /// FormatException.
            /// </summary>
            public DateTime ShowDate
            {
                get
                {
                    return DateTime.Parse("1-"+Date);
                }
            }
        }
        public class AuditLocationsGraph
        {
            public int LocAuditID { get; set; }
            public string LocAuditName { get; set; }
            public decimal Count { get; set; }
            public string color { get; set; }
            public string LocAuditParentPath { get; set; }
            public string FullLocationName { get { return Operation.GetFullLocationName(LocAuditParentPath, LocAuditName, CultureHelper.IsRighToLeft()); } }
        }
        public class ClassLooseGraph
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
