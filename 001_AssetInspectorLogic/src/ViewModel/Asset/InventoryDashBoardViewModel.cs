/*
 * Carries inventory dashboard data: item value and name arrays, a date range kept as strings
 * rather than DateTime, a decimal Persantage, form and session details, and lists of cycles and
 * branches. Nothing here computes or validates them.
 */
using AssetInspector.DB;
using System.Collections.Generic;

namespace AssetInspector.Logic.ViewModel.Asset
{
    public class InventoryDashBoardViewModel
    {
        public int[] ItemsValue { get; set; }
        public string[] ItemsName { get; set; }

        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public decimal Persantage { get; set; }

        public string InventoryLocation { get; set; }
        public string FormNo { get; set; }
        public string InventoryType { get; set; }
        public string InventoryState { get; set; }

        public List<InventoryCycleViewModel> InventoryCycle { get; set; }
        public List<InventoryBranchViewModel> Branchs { get; set; }

        public int AssetFormAuditSessionID { get; set; }
        public string SessionName { get; set; }
    }
}
