using AssetInspector.DB;
using System.Collections.Generic;

namespace AssetInspector.Logic.ViewModel.Asset
{
    /// <summary>
    /// Dashboard totals plus paired value/name arrays for each chart. Each pair must have equal
    /// lengths and matching order.
    /// </summary>
    public class AssetDashBoardViewModel
    {
        public int LocationsCount { get; set; }
        public int AssetsCount { get; set; }
        public int ClassificationCount { get; set; }
        public int GuardiansCount { get; set; }
        public int GuardianersCount { get; set; }

        public int[] ItemsValue { get; set; }
        public string[] ItemsName { get; set; }

        public int[] GuardiansValue { get; set; }
        public string[] GuardiansName { get; set; }

        public int[] ClassValue { get; set; }
        public string[] ClassName { get; set; }
        public int[] StateValue { get; set; }
        public string[] StateName { get; set; }

        public dynamic Branchs { get; set; }

        public AssetDashBoardDataViewModel data { get; set; } = new AssetDashBoardDataViewModel();
    }

    // The sections AssetStatisticsModel.GetAssetsDashboard fills.
    public class AssetDashBoardDataViewModel
    {
        public List<ClassificationQuantity> IntroducedToSystem { get; set; }
        public List<LocationQuantity> ManagingQuantity { get; set; }
        public List<EmployeeAssetQuantity> EmployeesPossession { get; set; }
        public List<BranchStockViewModel> StockQuantity { get; set; }
        public List<TransactionData> Transactions { get; set; }
        public List<SalesReportViewModel> SalesReport { get; set; }
        public AssetDashBoardFilterViewModel Filter { get; set; } = new AssetDashBoardFilterViewModel();
    }

    // The transaction list shows the process type in ProcessTypes.value, assignment unless the user picks another.
    public class AssetDashBoardFilterViewModel
    {
        public AssetDashBoardFilterValue ProcessTypes { get; set; } = new AssetDashBoardFilterValue { value = (int)eAssetFormProcessTypes.AssetAssignment };
    }

    public class AssetDashBoardFilterValue
    {
        public int value { get; set; }
    }
}
