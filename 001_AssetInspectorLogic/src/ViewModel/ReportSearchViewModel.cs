/*
 * Search filter for reports by asset states, a date range and an optional user. Dates that are
 * never set keep DateTime.MinValue.
 */
using System;
using System.Collections.Generic;

namespace AssetInspector.Logic.ViewModel
{
    public class ReportSearchViewModel
    {
        public List<int> AssetStateIDsList { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public int? UserID { get; set; }
    }
}
