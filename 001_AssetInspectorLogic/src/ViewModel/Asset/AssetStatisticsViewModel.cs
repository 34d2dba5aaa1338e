namespace AssetInspector.Logic.ViewModel.Asset
{
    /// <summary>
    /// Chart data for assets. ItemsValue and ItemsName are expected to line up index by index.
    /// </summary>
    public class AssetStatisticsViewModel
    {
        public int AssetCount { get; set; }
        public decimal AssetWeight { get; set; }
        public decimal AssetAvgCost { get; set; }
        public string RootName { get; set; }
        public int[] ItemsValue { get; set; }
        public string[] ItemsName { get; set; }
        public dynamic Branchs { get; set; }
    }
    public class EmployeeAssetQuantity
    {
        public int EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeCode { get; set; }
        public int AssetCount { get; set; }
    }

    public class AssetSalesStatisticsViewModel
    {
        public int SalesCount { get; set; }
        public decimal SalesWeight { get; set; }
        public string RootName { get; set; }
        public decimal SalesAvgCost { get; set; }
        public int[] ItemsValue { get; set; }
        public string[] ItemsName { get; set; }
        public dynamic Branchs { get; set; }
    }
    public class InvoiceSalesStatisticsViewModel
    {
        public int InvoicesCount { get; set; }
        public decimal InvoicesWeight { get; set; }
        public decimal InvoicesAvgCost { get; set; }
        public string RootName { get; set; }
        /// <summary>
        /// Holds decimal amounts here, unlike the integer counts in the other statistics models.
        /// </summary>
        public decimal[] ItemsValue { get; set; }
        public string[] ItemsName { get; set; }
        public dynamic Branchs { get; set; }
    }
}
