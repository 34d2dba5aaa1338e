using System;
using System.Collections.Generic;

namespace AssetInspector.Logic.ViewModel.Asset
{
    public class QuantityModel<TCount, TBookValue, TPurchaseValue, TDate>
    {
        public TCount count { get; set; }
        public TBookValue BookValue { get; set; }
        public TPurchaseValue PurchaseValue { get; set; }
        public TDate date { get; set; }
    }

    public class AQ<TClassID, TClassCount, TParentClassPath>
    {
        public TClassID ClassID { get; set; }
        public TClassCount ClassCount { get; set; }
        public TParentClassPath ParentClassPath { get; set; }
    }

    public class AR<TLocationID, TAssetCount, TParentLocationID, TLocationParentPath, TBranchIds>
    {
        public TLocationID LocationID { get; set; }
        public TAssetCount AssetCount { get; set; }
        public TParentLocationID ParentLocationID { get; set; }
        public TLocationParentPath LocationParentPath { get; set; }
        public TBranchIds branchIds { get; set; }
    }

    // One point of a per-day series.
    public class CommonEventsViewmodel
    {
        public DateTime Date { get; set; }
        public int AssetCount { get; set; }
    }

    // One named series of a chart.
    public class DateGraphViewModel
    {
        public string label { get; set; }
        public List<decimal> data { get; set; }
    }

    // One chart point: the label in date and its count.
    public class SalesReportModel
    {
        public string date { get; set; }
        public int Count { get; set; }

        public SalesReportModel(string date, int count)
        {
            this.date = date;
            Count = count;
        }
    }

    // A day point: the weekday name as label, the day itself in dateNum for ordering.
    public class DailySalesReportModel : SalesReportModel
    {
        public DateTime dateNum { get; set; }

        public DailySalesReportModel(string dayName, DateTime date, int count) : base(dayName, count)
        {
            dateNum = date;
        }
    }
}
