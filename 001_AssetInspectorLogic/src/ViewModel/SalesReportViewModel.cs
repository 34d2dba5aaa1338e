using System.Collections.Generic;

namespace AssetInspector.Logic.ViewModel
{
    /// <summary>
    /// Sales grouped per branch, with item rows in SalesItem.
    /// </summary>
    public class SalesReportViewModel
    {
        public int BranchID { get; set; }
        public string BranchCode{ get; set; }
        public string BranchName { get; set; }
        public string LocationParentPath { get; set; }
        public List<SalesItemViewModel> SalesItem { get; set; }

        /// <summary>
        /// Starts SalesItem as an empty list, so callers can Add without a null check.
        /// </summary>
        public SalesReportViewModel()
        {
            SalesItem = new List<SalesItemViewModel>();
        }
    }
}
