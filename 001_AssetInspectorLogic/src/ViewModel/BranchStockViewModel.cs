/*
 * Groups a branch's identity and location path with a list of StockViewModel lines, plus summary
 * fields such as count, date, manager, URL and gold price.
 */
using System;
using System.Collections.Generic;

namespace AssetInspector.Logic.ViewModel
{
    public class BranchStockViewModel
    {
        public int BranchID { get; set; }
        public string BranchCode { get; set; }
        public string BranchName { get; set; }
        public string LocationParentPath { get; set; }

        public List<StockViewModel> BranchStock { get; set; }

        public int ID { get; set; }
        public string InvoiceSalesCode { get; set; }
        public string Location { get; set; }
        public string ManagerName { get; set; }
        public DateTime Date { get; set; }
        public int Count { get; set; }
        public int roods { get; set; }
        public int items { get; set; }
        public string Url { get; set; }
        public decimal GoldPrice { get; set; }

        /// <summary>
        /// BranchStock starts as an empty list, so callers can add lines without a null check,
        /// although the setter can still replace it with null.
        /// </summary>
        public BranchStockViewModel()
        {
            BranchStock = new List<StockViewModel>();
        }
    }
}
