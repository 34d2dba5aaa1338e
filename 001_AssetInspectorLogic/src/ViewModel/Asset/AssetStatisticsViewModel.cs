/*
 * Holds statistics for asset and sales pages in three plain data classes plus an employee row
 * type. None of them has logic of its own. The asset statistics class pairs scalar totals with
 * lists grouped by class, location, employee and lend-or-return for several series. The two sales
 * classes add weekly, monthly, hourly and daily report lists with totals. Every list and array
 * starts null until the caller assigns it.
 */
using System.Collections.Generic;

namespace AssetInspector.Logic.ViewModel.Asset
{
    /// <summary>
    /// Totals for one asset view; AssetWeight and AssetAvgCost are decimal, so their base-ten
    /// digits are kept exactly rather than rounded as binary floating point.
    /// </summary>
    public class AssetStatisticsViewModel
    {
        public int AssetCount { get; set; }
        public decimal AssetWeight { get; set; }
        public decimal AssetAvgCost { get; set; }
        public string RootName { get; set; }
        public int[] ItemsValue { get; set; }
        public string[] ItemsName { get; set; }
        /// <summary>
        /// Typed dynamic, so member access on it is bound at run time and a misspelled member fails
        /// only when that line runs.
        /// </summary>
        public dynamic Branchs { get; set; }

        public string AssetGroupSummery { get; set; }
        public decimal AssetPurchaseGroupSummeryAmount { get; set; }
        public int BranchAssetInventoryCount { get; set; }
        public int AssetInAudit { get; set; }

        /// <summary>
        /// Four series (AssetsCount, AssetsCounted, AssetsAudit, AssetsAuditPending) each have the
        /// same four breakdowns by class, location, employee and lend-or-return. The five lists of
        /// a series are set independently, and nothing keeps them consistent.
        /// </summary>
        public List<CommonEventsViewmodel> AssetsCount { get; set; }
        public List<ClassificationQuantity> AssetsCountByClass { get; set; }
        public List<LocationQuantity> AssetsCountByLocation { get; set; }
        public List<EmployeeAssetQuantity> AssetsCountByEmployee { get; set; }
        public List<SalesReportModel> AssetsCountByLendOrReturn { get; set; }
        public List<CommonEventsViewmodel> AssetsCounted { get; set; }
        public List<ClassificationQuantity> AssetsCountedByClass { get; set; }
        public List<LocationQuantity> AssetsCountedByLocation { get; set; }
        public List<EmployeeAssetQuantity> AssetsCountedByEmployee { get; set; }
        public List<SalesReportModel> AssetsCountedByLendOrReturn { get; set; }
        public List<CommonEventsViewmodel> AssetsAudit { get; set; }
        public List<ClassificationQuantity> AssetsAuditByClass { get; set; }
        public List<LocationQuantity> AssetsAuditByLocation { get; set; }
        public List<EmployeeAssetQuantity> AssetsAuditByEmployee { get; set; }
        public List<SalesReportModel> AssetsAuditByLendOrReturn { get; set; }
        public List<CommonEventsViewmodel> AssetsAuditPending { get; set; }
        public List<ClassificationQuantity> AssetsAuditPendingByClass { get; set; }
        public List<LocationQuantity> AssetsAuditPendingByLocation { get; set; }
        public List<EmployeeAssetQuantity> AssetsAuditPendingByEmployee { get; set; }
        public List<SalesReportModel> AssetsAuditPendingByLendOrReturn { get; set; }

        /// <summary>
        /// Unfiltered breakdowns beside the series above; TopLevelClassificationQuantity uses the
        /// same row type as ClassificationQuantity, so the two differ only by what the caller puts
        /// in them.
        /// </summary>
        public List<ClassificationQuantity> ClassificationQuantity { get; set; }
        public List<ClassificationQuantity> TopLevelClassificationQuantity { get; set; }
        public List<LocationQuantity> LocationQuantity { get; set; }
        public List<EmployeeAssetQuantity> EmployeeAssetQuantity { get; set; }
        public List<CommonEventsViewmodel> AssetCountLastWeek { get; set; }

        /// <summary>
        /// Plain int values, not nested view model objects.
        /// </summary>
        public int EquipmentViewModel { get; set; }
        public int GearViewModel { get; set; }
        /// <summary>
        /// The three report lists reuse the ClassificationQuantity row type.
        /// </summary>
        public List<ClassificationQuantity> DepreciationReport { get; set; }
        public List<ClassificationQuantity> InspectionReport { get; set; }
        public List<ClassificationQuantity> MaintenanceReport { get; set; }
    }
    /// <summary>
    /// One row per employee in an asset breakdown.
    /// </summary>
    public class EmployeeAssetQuantity
    {
        public int EmployeeID { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeeCode { get; set; }
        public int AssetCount { get; set; }
        /// <summary>
        /// A separate property from EmployeeID above, because C# names are case-sensitive. Setting
        /// one leaves the other untouched, and this one may also be null.
        /// </summary>
        public int? EmployeeId { get; set; }
        public string EmployeePhoto { get; set; }
    }

    /// <summary>
    /// Sales figures for one view; the four report lists are independent of each other and may each
    /// be null.
    /// </summary>
    public class AssetSalesStatisticsViewModel
    {
        public int SalesCount { get; set; }
        public decimal SalesWeight { get; set; }
        public string RootName { get; set; }
        public decimal SalesAvgCost { get; set; }
        public int[] ItemsValue { get; set; }
        public string[] ItemsName { get; set; }
        public dynamic Branchs { get; set; }

        public List<SalesReportModel> WeeklySaleReport { get; set; }
        public List<SalesReportModel> MonthlySaleReport { get; set; }
        public List<SalesReportModel> HourlySaleReport { get; set; }
        public List<DailySalesReportModel> DailySaleReport { get; set; }
        public decimal TotalCost { get; set; }
        public int TotalInvoices { get; set; }
        public int Count { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// ClassNamesList and ClassSaleCountsList are two separate lists; ClassSaleCountsList may
        /// hold null entries, since its element type is int?.
        /// </summary>
        public List<string> ClassNamesList { get; set; }
        public List<int?> ClassSaleCountsList { get; set; }
    }
    /// <summary>
    /// Invoice figures; unlike the other statistics classes here, its ItemsValue is decimal[]
    /// rather than int[].
    /// </summary>
    public class InvoiceSalesStatisticsViewModel
    {
        public int InvoicesCount { get; set; }
        public decimal InvoicesWeight { get; set; }
        public decimal InvoicesAvgCost { get; set; }
        public string RootName { get; set; }
        public decimal[] ItemsValue { get; set; }
        public string[] ItemsName { get; set; }
        public dynamic Branchs { get; set; }

        public List<SalesReportModel> WeeklyInvoiceReport { get; set; }
        public List<SalesReportModel> MonthlyInvoiceReport { get; set; }
        public List<SalesReportModel> HourlyInvoiceReport { get; set; }
        public List<DailySalesReportModel> DailyInvoiceReport { get; set; }
        public decimal TotalCost { get; set; }
        public int TotalInvoices { get; set; }
        public decimal TotalWeight { get; set; }
        public int Count { get; set; }
        public string Value { get; set; }

        public List<string> LabelList { get; set; }
        /// <summary>
        /// DataList holds DateGraphViewModel rows and LabelList plain strings; nothing here ties
        /// their lengths together.
        /// </summary>
        public List<DateGraphViewModel> DataList { get; set; }
        public decimal TotalNetWeigth { get; set; }
        public decimal TotalWeigth { get; set; }
        public decimal TotalQuantity { get; set; }
        public decimal remain { get; set; }

        /// <summary>
        /// Further independent decimal figures, each zero until set.
        /// </summary>
        public decimal inv { get; set; }
        public decimal centazakat { get; set; }
        public decimal art { get; set; }
        public decimal invtarget { get; set; }
        public decimal counter { get; set; }
        public decimal jaryan { get; set; }
        public decimal netPrice { get; set; }
        public decimal OldNetPrice { get; set; }
        public decimal buyprice { get; set; }
        public decimal oldinv { get; set; }
        public decimal invbackupamount { get; set; }
        public decimal profitrate { get; set; }
        public decimal Remainforsale { get; set; }
    }
}
