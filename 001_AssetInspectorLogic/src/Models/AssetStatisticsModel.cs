/*
 * Builds the statistics shown on the asset and sales dashboards from the AssetInspectorEntities
 * model: period reports for invoices and sales, filter lists, counts by class, location and
 * guardian, chart totals, a stock list and per-day sale totals. Each method opens its own context
 * in a using block, reads what it needs, and shapes the result in memory; no state is shared
 * between calls. The eight period report methods follow one pattern: they load the current year's
 * rows for an optional location, leave out three form states, build month, day, today and hour
 * series from those rows, and differ only in the totals and label they set. GetInvoicesStatistics
 * and GetSalesStatistics choose among them by a tab index. Some methods log failures through
 * DB.Operation.AddSystemBug and return null or a partly filled model, while others let exceptions
 * reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using static AssetInspector.Resuorces.Asset.ResAsset;
using System.Configuration;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Logic.ViewModel.Asset;
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;

namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel {
        /// <summary>
        /// Dispatches on tab: 0 gives the current-year report, 1 the current week, 2 today, and any
        /// other value, null included, the hourly one. The value argument is passed on as the
        /// location ID. Each of the four report methods catches its own exceptions and returns what
        /// it had filled, so this handler's null appears only when an exception escapes them.
        /// </summary>
        public static async Task<InvoiceSalesStatisticsViewModel> GetInvoicesStatistics(int? tab, int? value) {
            try {
                switch (tab) {
                    case 0:
                        return await getCurrentYearInvoiceReport(value);
                    case 1:
                        return await getWeeklyInvoiceReport(value);
                    case 2:
                        return await getDailyInvoiceReport(value);
                    default:
                        // The default branch also takes a null tab, so a request without a tab
                        // gets the hourly report rather than an error.
                        return await getHourlyInvoiceReport(value);

                }
            }
            catch (Exception Ex)
            {
                // The exception is logged with fixed label strings, and the caller receives null
                // instead of a model, so it must check for null before use.
                DB.Operation.AddSystemBug(Ex, "AssetStatisticsModel.GetInvoiceSalesStatistics", "AssetInspector..Mobile.Server", "System");
                return null;
            }
        }

        /// <summary>
        /// Builds all four series and the totals from one read of the current year's rows. The
        /// three narrower series are filtered from those rows in memory, so a single database query
        /// serves every figure in the result.
        /// </summary>
        public static async Task<InvoiceSalesStatisticsViewModel> getCurrentYearInvoiceReport(int? LocationID)
        {
            InvoiceSalesStatisticsViewModel Data = new InvoiceSalesStatisticsViewModel();
            try
            {
                // The context lives only for this call. Every query that touches it, including the
                // location set below, must complete before the using block ends.
                using (AssetInspectorEntities Context = new AssetInspectorEntities())
                {
                    // With a null LocationID the set is still computed for ID 11, but the filter
                    // below ignores it because !LocationID.HasValue is then true, so every
                    // location passes. With a value, only rows whose LocationID appears in the set
                    // returned by GetHierarchicalLocations for that ID pass.
                    var LocationList = Context.GetHierarchicalLocations(LocationID ?? 11).Select(e => e.LocationID);
                    // Rows whose FormStateID is 18, 19 or 20 are left out of every series and
                    // every total in this method.
                    List<int> DestroyedStateList = new List<int> { 18, 19, 20 };

                    // This is the only database read. It keeps current-year rows, narrows them to
                    // the five columns the series and totals use, and materializes them so all
                    // grouping below runs in memory.
                    var InvoicesData = await Context.v_InvoiceSales.Where(x => x.SalesDate.Year == DateTime.Now.Year &&
                                       !DestroyedStateList.Contains(x.FormStateID) &&
                                      (!LocationID.HasValue || LocationList.Contains(x.LocationID)))
                                        .Select(k => new { k.InvoiceID, k.UnitCost, k.ExtraUnitCost, k.Weight, k.SalesDate }).ToListAsync();

                    // Groups the rows by month. The key is padded, so month 3 becomes "03-"
                    // followed by the current year, and the padding makes the string order match
                    // month order ("02" sorts before "10"). Because the query already kept only
                    // this year, every loaded row lands in some month. Months without rows get no
                    // entry.
                    var MonthlyReport = InvoicesData.Where(x => x.SalesDate.Year == DateTime.Now.Year).GroupBy(e => e.SalesDate.Month, (key, group) =>
                                                     new SalesReportModel(key.ToString().PadLeft(2, '0') + "-" + DateTime.Now.Year.ToString(),
                                                     group.Count())).OrderBy(e => e.date).ToList();

                    // Despite its name, this series covers every day of the current month so far.
                    // Rows are keyed by their date at midnight, sorted chronologically on that
                    // DateTime key, and labelled in the "dd-MM-yyyy" form.
                    var WeeklyReport = InvoicesData.Where(x => x.SalesDate.Month == DateTime.Now.Month).GroupBy(
                                        e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                        .OrderBy(e => e.Key).Select(key => new SalesReportModel(key.Key.ToString("dd-MM-yyyy"), key.Count())).ToList();

                    // Keeps only today's rows, so there is at most one group. Its label is the
                    // weekday name from the "dddd" format in the current culture. The key is
                    // turned into text and parsed back into the DateTime passed as the second
                    // argument.
                    var DailyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month)
                                                                     .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                                                     .Select(key => new DailySalesReportModel(DateTime.Parse(key.Key.ToString()).ToString("dddd"),
                                                                     DateTime.Parse(key.Key.ToString()), key.Count())).OrderBy(e => e.dateNum).ToList();

                    // Keeps today's rows from hour 10 on. DateTime.Hour never exceeds 23, so the
                    // upper test removes nothing. Each hour becomes one entry labelled with its
                    // two-digit hour, such as "14". No sort is applied, so entries follow the
                    // order in which each hour first appears among the loaded rows.
                    var HourlyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month &&
                                                                                x.SalesDate.Hour >= 10 & x.SalesDate.Hour <= 24).ToList()
                                                                                .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day, e.SalesDate.Hour, 0, 0))
                                                                                .Select(key => new SalesReportModel(key.Key.Hour.ToString().PadLeft(2, '0'), key.Count())).ToList();

                    // These four series are the same in every period report. Only the totals and
                    // the label set below depend on the period.
                    Data.WeeklyInvoiceReport = WeeklyReport;
                    Data.MonthlyInvoiceReport = MonthlyReport;
                    Data.HourlyInvoiceReport = HourlyReport;
                    Data.DailyInvoiceReport = DailyReport;
                    // A missing ExtraUnitCost counts as 0, so a row of 100 + null contributes 100.
                    Data.TotalCost = InvoicesData.Sum(e => e.UnitCost + (e.ExtraUnitCost ?? 0)) ?? 0;
                    // Counts the loaded rows, that is, every row of v_InvoiceSales that passed the
                    // year, state and location filters.
                    Data.TotalInvoices = InvoicesData.Count() ;
                    // A null Weight adds nothing to the sum.
                    Data.TotalWeight = InvoicesData.Sum(e => e.Weight) ?? 0;
                    // MonthlyReport holds every loaded row, so this value equals TotalInvoices.
                    Data.Count = MonthlyReport.Sum(e => e.Count);
                    // Value carries a fixed Arabic label for the period, returned alongside the
                    // totals.
                    Data.Value = "السنة الحالية";
                }
                return Data;
            }
            catch (Exception Ex)
            {
                // On failure the partly filled model is returned instead of null. Callers may
                // therefore get some series set while the totals still hold their defaults.
                DB.Operation.AddSystemBug(Ex, "AssetStatisticsModel.GetCurrentYearInvoiceReport", "AssetInspector..Mobile.Server", "System");
                return Data;
            }
        }

        /// <summary>
        /// Uses the same load and series as the yearly invoice report. TotalCost, TotalWeight and
        /// the counts cover only the current week, from the last Sunday on.
        /// </summary>
        public static async Task<InvoiceSalesStatisticsViewModel> getWeeklyInvoiceReport(int? LocationID)
        {
            InvoiceSalesStatisticsViewModel Data = new InvoiceSalesStatisticsViewModel();
            try
            {
                using (AssetInspector.DB.AssetInspectorEntities Context = new DB.AssetInspectorEntities())
                {
                    // Same location rule as the yearly report: a null LocationID disables the
                    // location filter.
                    var LocationList = Context.GetHierarchicalLocations(LocationID ?? 11).Select(e => e.LocationID);
                    List<int> DestroyedStateList = new List<int> { 18, 19, 20 };

                    // Same load as the yearly report. The week filter runs later, in memory, on
                    // these current-year rows.
                    var InvoicesData = await Context.v_InvoiceSales.Where(x => x.SalesDate.Year == DateTime.Now.Year &&
                                       !DestroyedStateList.Contains(x.FormStateID) &&
                                      (!LocationID.HasValue || LocationList.Contains(x.LocationID)))
                                        .Select(k => new { k.InvoiceID, k.UnitCost, k.ExtraUnitCost, k.Weight, k.SalesDate }).ToListAsync();

                    // The month series is built from the whole year, exactly as in the yearly
                    // report, even though this report's totals are weekly.
                    var MonthlyReport = InvoicesData.Where(x => x.SalesDate.Year == DateTime.Now.Year).GroupBy(e => e.SalesDate.Month, (key, group) =>
                                                     new SalesReportModel(key.ToString().PadLeft(2, '0') + "-" + DateTime.Now.Year.ToString(),
                                                     group.Count())).OrderBy(e => e.date).ToList();

                    var WeeklyReport = InvoicesData.Where(x => x.SalesDate.Month == DateTime.Now.Month).GroupBy(
                                        e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                        .OrderBy(e => e.Key).Select(key => new SalesReportModel(key.Key.ToString("dd-MM-yyyy"), key.Count())).ToList();

                    var DailyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month)
                                                                     .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                                                     .Select(key => new DailySalesReportModel(DateTime.Parse(key.Key.ToString()).ToString("dddd"),
                                                                     DateTime.Parse(key.Key.ToString()), key.Count())).OrderBy(e => e.dateNum).ToList();

                    var HourlyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month &&
                                                                                x.SalesDate.Hour >= 10 & x.SalesDate.Hour <= 24).ToList()
                                                                                .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day, e.SalesDate.Hour, 0, 0))
                                                                                .Select(key => new SalesReportModel(key.Key.Hour.ToString().PadLeft(2, '0'), key.Count())).ToList();

                    // The current week, from midnight on the most recent Sunday (DayOfWeek counts
                    // Sunday as 0) up to now.
                    var WeeklyReportData = InvoicesData.Where(e => e.SalesDate >= DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek)).ToList();

                    // A row with a null UnitCost contributes nothing to the sum.
                    var WeeklySum = WeeklyReportData.Sum(e => e.UnitCost + (e.ExtraUnitCost ?? 0));
                    // Sums the weights of this week's rows only. Null weights add nothing.
                    var WeeklyWieght = WeeklyReportData.Sum(e => e.Weight);
                    // Groups this week's rows by their "dd-MM-yyyy" text and sorts on that text.
                    // The order therefore runs by day of month first: within one month it is
                    // chronological, but a week that crosses a month end lists "01-…" before
                    // "30-…". Only the group counts are read below.
                    var Weeklyreport = WeeklyReportData.GroupBy(
                                        e => e.SalesDate.ToString("dd-MM-yyyy")).OrderBy(e => e.Key).Select(key => new SalesReportModel(key.Key.ToString(), key.Count())).ToList();

                    // The series fields still hold the month, day and hour series built above, not
                    // this week's grouping.
                    Data.WeeklyInvoiceReport = WeeklyReport;
                    Data.MonthlyInvoiceReport = MonthlyReport;
                    Data.HourlyInvoiceReport = HourlyReport;
                    Data.DailyInvoiceReport = DailyReport;
                    // TotalCost and TotalWeight cover only this week's rows, unlike the yearly
                    // report, which sums the whole year.
                    Data.TotalCost = WeeklySum ?? 0;
                    // Equals the number of rows of this week; TotalInvoices and Count carry
                    // the same value here.
                    Data.TotalInvoices = Weeklyreport.Sum(e => e.Count);
                    Data.TotalWeight = WeeklyWieght ?? 0;
                    Data.Count = Weeklyreport.Sum(e => e.Count);
                    // A fixed Arabic label for this period.
                    Data.Value = "الإسبوع الحالي";
                }
                return Data;
            }
            catch (Exception Ex)
            {
                // As in the other report methods, the partly filled model is returned after
                // logging.
                DB.Operation.AddSystemBug(Ex, "AssetStatisticsModel.getWeeklyInvoiceReport", "AssetInspector..Mobile.Server", "System");
                return Data;

            }
        }

        /// <summary>
        /// Uses the same load and series as the yearly invoice report. The totals cover only rows
        /// whose day and month match today.
        /// </summary>
        public static async Task<InvoiceSalesStatisticsViewModel> getDailyInvoiceReport(int? LocationID)
        {
            InvoiceSalesStatisticsViewModel Data = new InvoiceSalesStatisticsViewModel();
            try
            {
                using (AssetInspector.DB.AssetInspectorEntities Context = new DB.AssetInspectorEntities())
                {
                    var LocationList = Context.GetHierarchicalLocations(LocationID ?? 11).Select(e => e.LocationID);
                    List<int> DestroyedStateList = new List<int> { 18, 19, 20 };

                    // Same load as the yearly report. The day filter is applied in memory below.
                    var InvoicesData = await Context.v_InvoiceSales.Where(x => x.SalesDate.Year == DateTime.Now.Year &&
                                       !DestroyedStateList.Contains(x.FormStateID) &&
                                      (!LocationID.HasValue || LocationList.Contains(x.LocationID)))
                                        .Select(k => new { k.InvoiceID, k.UnitCost, k.ExtraUnitCost, k.Weight, k.SalesDate }).ToListAsync();

                    var MonthlyReport = InvoicesData.Where(x => x.SalesDate.Year == DateTime.Now.Year).GroupBy(e => e.SalesDate.Month, (key, group) =>
                                                     new SalesReportModel(key.ToString().PadLeft(2, '0') + "-" + DateTime.Now.Year.ToString(),
                                                     group.Count())).OrderBy(e => e.date).ToList();

                    var WeeklyReport = InvoicesData.Where(x => x.SalesDate.Month == DateTime.Now.Month).GroupBy(
                                        e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                        .OrderBy(e => e.Key).Select(key => new SalesReportModel(key.Key.ToString("dd-MM-yyyy"), key.Count())).ToList();

                    // The DailyReport series and DailyReportData below select the same rows:
                    // today's day and month within the current year.
                    var DailyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month)
                                                                     .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                                                     .Select(key => new DailySalesReportModel(DateTime.Parse(key.Key.ToString()).ToString("dddd"),
                                                                     DateTime.Parse(key.Key.ToString()), key.Count())).OrderBy(e => e.dateNum).ToList();

                    var HourlyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month &&
                                                                                x.SalesDate.Hour >= 10 & x.SalesDate.Hour <= 24).ToList()
                                                                                .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day, e.SalesDate.Hour, 0, 0))
                                                                                .Select(key => new SalesReportModel(key.Key.Hour.ToString().PadLeft(2, '0'), key.Count())).ToList();

                    // Selects today's rows by day and month. The year already matches because of
                    // the query.
                    var DailyReportData = InvoicesData.Where(e => e.SalesDate.Day == DateTime.Now.Day && e.SalesDate.Month == DateTime.Now.Month).ToList();

                    // Sums today's weights. Null weights add nothing.
                    var DailyWieght = DailyReportData.Sum(e => e.Weight);
                    // A null ExtraUnitCost counts as 0, as in the yearly total.
                    var Dailysum = DailyReportData.Sum(e => e.UnitCost + (e.ExtraUnitCost ?? 0));

                    // All of today's rows share one "dd-MM-yyyy" key, so this yields at most one
                    // group, and its count is the number of rows today.
                    var Dailyreport = DailyReportData.GroupBy(
                                        e => e.SalesDate.ToString("dd-MM-yyyy")).OrderBy(e => e.Key).Select(key => new SalesReportModel(key.Key.ToString(), key.Count())).ToList();

                    Data.WeeklyInvoiceReport = WeeklyReport;
                    Data.MonthlyInvoiceReport = MonthlyReport;
                    Data.HourlyInvoiceReport = HourlyReport;
                    Data.DailyInvoiceReport = DailyReport;
                    // With no rows today, the sum is 0 and both counts below are 0.
                    Data.TotalCost = Dailysum ?? 0;
                    Data.TotalInvoices = Dailyreport.Sum(e => e.Count);
                    Data.TotalWeight = DailyWieght ?? 0;
                    Data.Count = Dailyreport.Sum(e => e.Count);
                    // A fixed Arabic label for this period.
                    Data.Value = "اليوم";
                }
                return Data;
            }
            catch (Exception Ex)
            {
                DB.Operation.AddSystemBug(Ex, "AssetStatisticsModel.getDailyInvoiceReport", "AssetInspector..Mobile.Server", "System");
                return Data;
            }
        }

        /// <summary>
        /// Uses the same load and series as the yearly invoice report. The totals cover only
        /// today's rows stamped at hour 10 or later.
        /// </summary>
        public static async Task<InvoiceSalesStatisticsViewModel> getHourlyInvoiceReport(int? LocationID)
        {
            InvoiceSalesStatisticsViewModel Data = new InvoiceSalesStatisticsViewModel();
            try
            {
                using (AssetInspector.DB.AssetInspectorEntities Context = new DB.AssetInspectorEntities())
                {
                    var LocationList = Context.GetHierarchicalLocations(LocationID ?? 11).Select(e => e.LocationID);
                    List<int> DestroyedStateList = new List<int> { 18, 19, 20 };

                    // Same load as the yearly report. The hour filter is applied in memory below.
                    var InvoicesData = await Context.v_InvoiceSales.Where(x => x.SalesDate.Year == DateTime.Now.Year &&
                                       !DestroyedStateList.Contains(x.FormStateID) &&
                                      (!LocationID.HasValue || LocationList.Contains(x.LocationID)))
                                        .Select(k => new { k.InvoiceID, k.UnitCost, k.ExtraUnitCost, k.Weight, k.SalesDate }).ToListAsync();

                    var MonthlyReport = InvoicesData.Where(x => x.SalesDate.Year == DateTime.Now.Year).GroupBy(e => e.SalesDate.Month, (key, group) =>
                                                     new SalesReportModel(key.ToString().PadLeft(2, '0') + "-" + DateTime.Now.Year.ToString(),
                                                     group.Count())).OrderBy(e => e.date).ToList();

                    var WeeklyReport = InvoicesData.Where(x => x.SalesDate.Month == DateTime.Now.Month).GroupBy(
                                        e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                        .OrderBy(e => e.Key).Select(key => new SalesReportModel(key.Key.ToString("dd-MM-yyyy"), key.Count())).ToList();

                    var DailyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month)
                                                                     .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                                                     .Select(key => new DailySalesReportModel(DateTime.Parse(key.Key.ToString()).ToString("dddd"),
                                                                     DateTime.Parse(key.Key.ToString()), key.Count())).OrderBy(e => e.dateNum).ToList();

                    var HourlyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month &&
                                                                                x.SalesDate.Hour >= 10 & x.SalesDate.Hour <= 24).ToList()
                                                                                .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day, e.SalesDate.Hour, 0, 0))
                                                                                .Select(key => new SalesReportModel(key.Key.Hour.ToString().PadLeft(2, '0'), key.Count())).ToList();

                    // Uses the same filter as HourlyReport above, kept as a flat list so that
                    // weight and cost can be summed. A row at 09:59 is left out; one at 10:00 is
                    // kept.
                    var HourlyReportData = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month &&
                                                                                x.SalesDate.Hour >= 10 & x.SalesDate.Hour <= 24).ToList();

                    // Sums the weights of the rows from hour 10 onward today. Null weights add
                    // nothing.
                    var HourlyWieght = HourlyReportData.Sum(e => e.Weight);
                    var Hourlysum = HourlyReportData.Sum(e => e.UnitCost + (e.ExtraUnitCost ?? 0));

                    // Every row is from today, so grouping on the date text gives at most one
                    // group, and its count is the row count.
                    var Hourlyreport = HourlyReportData.GroupBy(
                                        e => e.SalesDate.ToString("dd-MM-yyyy")).OrderBy(e => e.Key).Select(key => new SalesReportModel(key.Key.ToString(), key.Count())).ToList();

                    Data.WeeklyInvoiceReport = WeeklyReport;
                    Data.MonthlyInvoiceReport = MonthlyReport;
                    Data.HourlyInvoiceReport = HourlyReport;
                    Data.DailyInvoiceReport = DailyReport;
                    // Rows stamped before 10:00 today are excluded from this cost, although they
                    // still count in the daily series.
                    Data.TotalCost = Hourlysum ?? 0;
                    Data.TotalInvoices = Hourlyreport.Sum(e => e.Count);
                    Data.TotalWeight = HourlyWieght ?? 0;
                    Data.Count = Hourlyreport.Sum(e => e.Count);
                    // A fixed Arabic label for this period.
                    Data.Value = "ساعة";
                }
                return Data;
            }
            catch (Exception Ex)
            {
                DB.Operation.AddSystemBug(Ex, "AssetStatisticsModel.getHourlyInvoiceReport", "AssetInspector..Mobile.Server", "System");
                return Data;
            }
        }


        /// <summary>
        /// Uses the same tab mapping as GetInvoicesStatistics, over the sale report view. There is
        /// no handler here, but each sale report method catches its own exceptions and returns a
        /// partly filled model.
        /// </summary>
        public static async Task<AssetSalesStatisticsViewModel> GetSalesStatistics(int? tab, int? value) {
            switch (tab) {
                case 0:
                    return await getCurrentYearSaleReport(value);
                case 1:
                    return await getWeeklySaleReport(value);
                case 2:
                    return await getDailySaleReport(value);
                default:
                    return await getHourlySaleReport(value);
            }
        }




        /// <summary>
        /// Loads the branch list and the sessions with AuditStatusID 2, then tags each session with
        /// a branch by finding that branch's ID inside the session's location path.
        /// </summary>
        public static async Task<InventoryDashBoardViewModel> GetFilterData()
        {
            var Data = new InventoryDashBoardViewModel();
            try
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities())
                {
                    // Branches are locations whose LocationTypeID is 25. They are read
                    // synchronously as key and name pairs.
                    Data.Branchs = (Context.Locations.Where(e => e.LocationTypeID == 25)
                          .Select(k => new InventoryBranchViewModel() { key = k.LocationID, value = k.LocationName })).ToList();
                    // PathID is the LocationParentPath of the session's Location. It is matched
                    // below against the pattern "/ID/".
                    Data.InventoryCycle = await Context.AssetFormAuditSessions.Where(x => x.AuditStatusID == 2).Select(k =>
                                                              new InventoryCycleViewModel() { AssetFormAuditSessionID = k.AssetFormAuditSessionID, SessionName = k.SessionName, PathID = k.Location.LocationParentPath, AuditLocationID = k.AuditLocationID }).ToListAsync();

                    // Each session scans the branches in list order and stops at the first
                    // non-null result.
                    foreach (var item in Data.InventoryCycle)
                    {
                        foreach (var item2 in Data.Branchs)
                        {

                            // With an empty path, BranchID takes AuditLocationID on the first
                            // pass, and the loop stops there unless that ID is null. Otherwise a
                            // path such as "/3/7/12/" matches branch 7 because it contains "/7/".
                            // Branch 1 does not match, because the slashes around the ID keep
                            // "/12/" from counting as "/1/". With no match, BranchID ends null.
                            // With no branches at all, the loop body never runs and BranchID keeps
                            // its default.
                            item.BranchID = string.IsNullOrEmpty(item.PathID) ? item.AuditLocationID : (item.PathID.Contains("/" + item2.key.ToString() + "/") ? item2.key : (int?)null);
                            if (item.BranchID != null)
                                break;

                        }
                    }

                }
                return Data;
            }
            catch(Exception Ex )
            {
                // Any failure, in either query or the matching loop, is logged and turns into a
                // null result.
                DB.Operation.AddSystemBug(Ex, "AssetStatisticsModel.GetFilterData", "AssetInspector.Mobile.Server", "System");
                return null;
            }
        }



        /// <summary>
        /// Returns the ID and name of each session with AuditStatusID 2 whose AuditLocationID
        /// equals locationID, wrapped in the dashboard view model. On error it logs and returns
        /// null.
        /// </summary>
        public static async Task<List<InventoryDashBoardViewModel>>GetCyclesData(int? locationID)
        {
            try
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities())
                {
                    // Runs as one database query. No location set is expanded here, so only
                    // sessions at exactly this location are returned.
                    return await Context.AssetFormAuditSessions.Where(x => x.AuditStatusID == 2 && x.AuditLocationID == locationID).Select(k =>
                                                              new InventoryDashBoardViewModel() { AssetFormAuditSessionID = k.AssetFormAuditSessionID, SessionName = k.SessionName }).ToListAsync();

                }   

            }
            catch (Exception Ex)
            {
                DB.Operation.AddSystemBug(Ex, "AssetStatisticsModel.GetCyclesData", "AssetInspector.Mobile.Server", "System");
                return null;
            }
        }


        /// <summary>
        /// Returns up to ten entries: the eight classifications with the most top-level assets,
        /// followed by two summary entries tagged with IDs 200 and 100. The counting per class is
        /// done in the database; every step after AsEnumerable runs in memory.
        /// </summary>
        public static async Task<List<ClassificationQuantity>> getClassificationQuantity() {
            using (DB.AssetInspectorEntities Context = new DB.AssetInspectorEntities()) {
                // Only top-level assets, those with no AssetParentID, are counted. Grouping, count
                // and cost sum run in SQL, and AsEnumerable moves the projection that follows into
                // memory.
                var Assets = (from assets in Context.Assets
                              where !assets.AssetParentID.HasValue
                              group assets by assets.AssetClassID into classArray
                              select new { classID = classArray.Key, Count = classArray.Count(), Cost = classArray.Sum(e => e.UnitCost) })
                              .AsEnumerable()
                              .Select(e => new {
                                  Count = e.Count,
                                  ClassID = e.classID,
                                  ClassName = e.classID != 1 && e.classID != 4 ? e.Count.ToString() : e.Cost.ToString()
                              }).OrderByDescending(e => e.Count).ToList();

                List<ClassificationQuantity> totalResult = new List<ClassificationQuantity>();
                List<ClassificationQuantity> logic1 = new List<ClassificationQuantity>();
                // The classifications are loaded whole with AsEnumerable because string.Split has
                // no SQL translation. A ClassCode qualifies only if it splits into exactly two
                // parts: "A-B" passes, while "A-B-C" and "AB" do not. Each qualifying class starts
                // with a count of 0.
                foreach (var item in Context.AssetsClassfications.AsEnumerable().Where(e => e.ClassCode.Contains("-") && e.ClassCode.Split('-').Count() == 2).Select(e => new ClassificationQuantity() { AssetCount = 0, ClassId = e.ClassID, ClassName = e.ClassName, ClassPhoto = e.ClassImage }).ToList()) {
                    // A class with no top-level assets keeps AssetCount 0 but still enters the
                    // list.
                    var foundItem = Assets.Where(e => e.ClassID == item.ClassId).FirstOrDefault();
                    if (foundItem != null) {
                        item.AssetCount = foundItem.Count;
                    }
                    logic1.Add(item);
                }

                List<ClassificationQuantity> lastItems = new List<ClassificationQuantity>();
                // Groups the per-class counts by value and sums each group. Counts of 5, 5 and 3
                // give Count 5 with Name "10" and Count 3 with Name "3", sorted with the largest
                // count first.
                var grouping = Assets.GroupBy(e=>e.Count).Select(e=> new {
                           Count = e.Key,
                           Name = e.Select(k=>k.Count).Sum().ToString()
                }).OrderByDescending(e => e.Count).ToList();

                // The fixed IDs 200 and 100 tag the second-highest and highest count groups; a
                // group that does not exist, as with fewer than two distinct counts, gives 0.
                lastItems.Add(new ClassificationQuantity() { AssetCount = grouping.ElementAtOrDefault(1)?.Count ?? 0,ClassId = 200, ClassName = grouping.ElementAtOrDefault(1)?.Name ?? "0"});
                // Index 0 holds the largest count. In the example above, it gets ID 100 with the
                // name "10".
                lastItems.Add(new ClassificationQuantity() { AssetCount = grouping.ElementAtOrDefault(0)?.Count ?? 0, ClassId = 100, ClassName = grouping.ElementAtOrDefault(0)?.Name ?? "0" });



                // Ties in AssetCount keep the classification load order because OrderByDescending
                // is stable. The two summary entries always come last.
                totalResult.AddRange(logic1.OrderByDescending(e => e.AssetCount).Take(8).ToList());
                totalResult.AddRange(lastItems);
                return totalResult;
            }
        }

        /// <summary>
        /// Returns the eight branch-level locations with the most top-level assets, followed by one
        /// entry with ID -1 that holds the asset count of every other location.
        /// </summary>
        public static async Task<List<LocationQuantity>> getLocationQuantity() {
            using (DB.AssetInspectorEntities Context = new DB.AssetInspectorEntities()) {
                // Groups top-level assets by LocationID in SQL, with a count and a cost sum per
                // location, largest count first.
                var Assets = (from assets in Context.Assets
                              where assets.AssetParentID == null
                              group assets by assets.LocationID into classArray
                              select new { classID = classArray.Key, Count = classArray.Count(),Cost = classArray.Sum(e=>e.UnitCost) }).OrderByDescending(e => e.Count).ToList();
                List<LocationQuantity> totalResult = new List<LocationQuantity>();
                int rowNumber = 0;
                List<LocationQuantity> logic1 = new List<LocationQuantity>();
                // Takes the locations whose LocationTypeIDParent equals the branch value of
                // eLocationType. Each starts with a count of 0 and gets a row number in load
                // order, before the sort, so row records the load position rather than the rank.
                foreach (var item in Context.Locations.Where(e=>e.LocationTypeIDParent == (int)eLocationType.branch).Select(e=> new LocationQuantity() { AssetCount = 0,ID = e.LocationID,name = e.LocationName }).ToList()) {
                    // The cast (int)item.ID matches the group key. Locations without top-level
                    // assets keep a count of 0.
                    var foundItem = Assets.Where(e => e.classID == (int)item.ID).FirstOrDefault();
                    if (foundItem != null) {
                        item.AssetCount = foundItem.Count;
                    }
                    item.row = rowNumber++;
                    logic1.Add(item);
                }
                // Ties keep load order because the sort is stable.
                totalResult.AddRange(logic1.OrderByDescending(e=>e.AssetCount).Take(8).ToList());

                // Keeps every asset group whose key is not one of the chosen IDs, including
                // locations that are not branch-level. For example, with groups of 10, 6 and 4
                // assets where only the location with 6 is chosen, the remainder is 14.
                var after8 = Assets.Where(e => !totalResult.Select(k=>k.ID).Contains(e.classID)).ToList();

                List<LocationQuantity> elseinventory = new List<LocationQuantity>();

                // A single catch-all entry, added even when the remainder is 0. Its name is a
                // fixed Arabic label.
                elseinventory.Add(new LocationQuantity() { AssetCount = after8.Sum(e => e.Count), ID = -1, name = "اخرى" });

                totalResult.AddRange(elseinventory);

                return totalResult;
            }
        }

        /// <summary>
        /// Counts assets per NewEmployeeID of their form, skipping assets whose form has none, and
        /// returns the ten employees with the most. Name and photo come from the first asset of
        /// each group. The whole query, Take included, runs in the database.
        /// </summary>
        public static async Task<List<EmployeeAssetQuantity>> getGuardianAssetsQuantity() {
            using (DB.AssetInspectorEntities Context = new DB.AssetInspectorEntities()) {
                var Assets = (from assets in Context.Assets
                              where assets.AssetForm.NewEmployeeID != null
                              group assets by assets.AssetForm.NewEmployeeID into guardianArray
                              select new EmployeeAssetQuantity
                              {
                                  AssetCount = guardianArray.Count(),
                                  EmployeeId = guardianArray.Key,
                                  EmployeePhoto = guardianArray.FirstOrDefault().AssetForm.NewEmployee.EmployeePhoto,
                                  EmployeeName = guardianArray.FirstOrDefault().AssetForm.NewEmployee.EmployeeName

                              }).OrderByDescending(e => e.AssetCount).Take(10).ToListAsync();
                // The query task is started on the line above and awaited here, before the context
                // is disposed.
                return await Assets;
            }
        }

        /// <summary>
        /// Here values is a comma-separated list of invoice sale IDs such as "4,9,15". int.Parse
        /// throws on an empty or non-numeric part, as in "4,,9", and the exception is not caught in
        /// this method.
        /// </summary>
        public static async Task<List<StockViewModel>> StockChart(string values)
        {
            using (DB.AssetInspectorEntities Context = new DB.AssetInspectorEntities())
            {
               var InvoiceList = values.Split(',').Select(int.Parse).ToList();
                // Items with ItemStateID 21 are excluded. Only items of the listed invoices are
                // read.
                var data = await Context.InvoiceSalesItems.Where(x => x.ItemStateID != 21 && InvoiceList.Contains(x.InvoiceSalesID.Value)).ToListAsync();
                // One entry per Description. ID is the first item's InvoiceDetailsID, Cost is the
                // sum of TotalCost with nulls adding nothing, and Quantity is the summed Quantity
                // cast to int.
                var result = data.GroupBy(x => x.Description).Select(x => new StockViewModel()
                {
                  Name = x.Key,
                  ID = x.Select(y=> y.InvoiceDetailsID).FirstOrDefault(),
                  Cost = x.Sum(y => y.TotalCost).Value,
                  Quantity = (int)x.Sum(y => y.Quantity)
                }).ToList();
                return result;
            }
        }

        /// <summary>
        /// Here values holds InvoiceDetailsID values, parsed as in StockChart and failing the same
        /// way on bad input. Rows are grouped by SalesCode. Name, ID, code and date come from the
        /// first row of each group, with the date formatted as "dd-MM-yyyy".
        /// </summary>
        public static async Task<List<SalesItemViewModel>> SalesChart(string values)
        {
            using (DB.AssetInspectorEntities Context = new DB.AssetInspectorEntities())
            {
                var InvoiceList = values.Split(',').Select(int.Parse).ToList();
                var data = await Context.v_SalesInvoiceItem.Where(x => InvoiceList.Contains(x.InvoiceDetailsID)).ToListAsync();
                var result = data.GroupBy(x => x.SalesCode).Select(x => new SalesItemViewModel()
                {
                    Name = x.FirstOrDefault().ItemDescription,
                    ID =(int) x.FirstOrDefault().InvoiceDetailsID,
                    Cost = x.Sum(y => y.TotalCost),
                    Quantity = (int)x.Sum(y => y.Quantity),
                    SalesCode= x.FirstOrDefault().SalesCode,
                    salesDate = x.FirstOrDefault().SalesDate.ToString("dd-MM-yyyy")
                }).ToList();
                return result;
            }
        }

        /// <summary>
        /// Counts assets per form process type in SQL, then keeps twelve eAssetFormProcessTypes
        /// values in memory and sorts them by count, largest first. A type with no assets forms no
        /// group, so it never appears, even if it is in the list.
        /// </summary>
        public static async Task<List<ProcessTypesListViewModel>> GetProcessTypeList() {
            using (DB.AssetInspectorEntities Context = new DB.AssetInspectorEntities()) {
                var Assets = await (from assets in Context.Assets
                                    group assets by assets.AssetForm.FormProcessType into formtypeArray
                                    select new ProcessTypesListViewModel
                                    {
                                        Count = formtypeArray.Count(),
                                        ID = formtypeArray.Key.FormProcessTypeID,
                                        Name = formtypeArray.Key.FormProcessType1,
                                        ArabicName = formtypeArray.Key.ProcessTypeReal,
                                        Type = formtypeArray.Key.FormProcessTypeID
                                    }).ToListAsync();
                // This filter runs after the query, so every process type is counted first and the
                // unlisted ones are dropped here.
                Assets = Assets.Where(e => e.ID == (int)eAssetFormProcessTypes.AssetAssignment || e.ID == (int)eAssetFormProcessTypes.AssetTransferring || e.ID == (int)eAssetFormProcessTypes.AssetReceiving || e.ID == (int)eAssetFormProcessTypes.AssetCustody
                || e.ID == (int)eAssetFormProcessTypes.GuardianSoldAsset || e.ID == (int)eAssetFormProcessTypes.AssetSold || e.ID == (int)eAssetFormProcessTypes.RequestPurchase || e.ID == (int)eAssetFormProcessTypes.AssetPurchased
                || e.ID == (int)eAssetFormProcessTypes.AssetDestroyed || e.ID == (int)eAssetFormProcessTypes.AssetRentedBranch || e.ID == (int)eAssetFormProcessTypes.AssetDonation || e.ID == (int)eAssetFormProcessTypes.AssetLend).ToList();
                Assets = Assets.OrderByDescending(e => e.Count).ToList();

                return Assets.OrderByDescending(e=>e.Count).ToList();
            }
        }

        /// <summary>
        /// Returns the ten assets most recently touched by a form of the given process type,
        /// ordered by form date. Each entry carries a photo URL, the class, the guardian, the
        /// location and the first tag.
        /// </summary>
        public static async Task<List<TransactionData>> GetTransactionList(int ProcessTypeID) {
            using (AssetInspectorEntities Context = new AssetInspectorEntities()) {
                // The resource text is read into a local, and the query uses its value for assets
                // whose form has no NewEmployeeID.
                var WithoutGardian = AssetInspector.Resuorces.Asset.ResAsset.WithoutGardian;
                // The base URL is built as Schema + "://" + ServerName + "/" + AppName +
                // "/Images/AssetsClassfication/" from appSettings. A missing key adds nothing,
                // since string concatenation treats null as empty.
                var ServerImagePath = ConfigurationManager.AppSettings.Get("Schema") + "://"
                    + ConfigurationManager.AppSettings.Get("ServerName") + '/'
                    + ConfigurationManager.AppSettings.Get("AppName") + "/Images/AssetsClassfication/";
               // Appends the asset's own photo name if it has one, otherwise the class image name;
               // both go under the same folder. KeyTagID comes from the asset's first tag.
               return await Context.Assets.Where(e => e.AssetForm.FormProcessTypeID == ProcessTypeID).Select(x => new TransactionData()
                {
                    AssetPhoto = string.IsNullOrEmpty(x.AssetPhoto) ? ServerImagePath + x.AssetsClassfication.ClassImage : ServerImagePath + x.AssetPhoto,
                    ClassName = x.AssetsClassfication.ClassName,
                    GuardiansName = x.AssetForm.NewEmployeeID.HasValue ? x.AssetForm.NewEmployee.EmployeeName : WithoutGardian,
                    LocationName = x.Location.LocationName,
                    KeyTagID = x.AssetTags.FirstOrDefault().TagID,
                    KeyTransactionDate = x.AssetForm.FormDate
                }).OrderByDescending(e=>e.KeyTransactionDate).Take(10).ToListAsync();
            }
        }

        /// <summary>
        /// The sale counterpart of getCurrentYearInvoiceReport, over v_SaleReport. It applies the
        /// same location and state filters and builds the same four series, but loads only
        /// UnitCost, so cost has no extra part and no weight total is set.
        /// </summary>
        public static async Task<AssetSalesStatisticsViewModel> getCurrentYearSaleReport(int? LocationID)
        {
            AssetSalesStatisticsViewModel Data = new AssetSalesStatisticsViewModel();
            try
            {
                using (AssetInspector.DB.AssetInspectorEntities Context = new DB.AssetInspectorEntities())
                {
                    var LocationList = Context.GetHierarchicalLocations(LocationID ?? 11).Select(e => e.LocationID);
                    List<int> DestroyedStateList = new List<int> { 18, 19, 20 };

                    // Loads only the ID, UnitCost and date of current-year sale rows. The narrower
                    // filters run in memory below.
                    var InvoicesData = await Context.v_SaleReport.Where(x => x.SalesDate.Year == DateTime.Now.Year &&
                                       !DestroyedStateList.Contains(x.FormStateID) &&
                                      (!LocationID.HasValue || LocationList.Contains(x.LocationID)))
                                        .Select(k => new { k.InvoiceSalesID, k.UnitCost,  k.SalesDate }).ToListAsync();

                    var MonthlyReport = InvoicesData.Where(x => x.SalesDate.Year == DateTime.Now.Year).GroupBy(e => e.SalesDate.Month, (key, group) =>
                                                     new SalesReportModel(key.ToString().PadLeft(2, '0') + "-" + DateTime.Now.Year.ToString(),
                                                     group.Count())).OrderBy(e => e.date).ToList();

                    var WeeklyReport = InvoicesData.Where(x => x.SalesDate.Month == DateTime.Now.Month).GroupBy(
                                        e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                        .OrderBy(e => e.Key).Select(key => new SalesReportModel(key.Key.ToString("dd-MM-yyyy"), key.Count())).ToList();

                    var DailyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month)
                                                                     .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                                                     .Select(key => new DailySalesReportModel(DateTime.Parse(key.Key.ToString()).ToString("dddd"),
                                                                     DateTime.Parse(key.Key.ToString()), key.Count())).OrderBy(e => e.dateNum).ToList();

                    var HourlyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month &&
                                                                                x.SalesDate.Hour >= 10 & x.SalesDate.Hour <= 24).ToList()
                                                                                .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day, e.SalesDate.Hour, 0, 0))
                                                                                .Select(key => new SalesReportModel(key.Key.Hour.ToString().PadLeft(2, '0'), key.Count())).ToList();

                    Data.WeeklySaleReport = WeeklyReport;
                    Data.MonthlySaleReport = MonthlyReport;
                    Data.HourlySaleReport = HourlyReport;
                    Data.DailySaleReport = DailyReport;
                    // Rows with a null UnitCost add nothing to the sum.
                    Data.TotalCost = InvoicesData.Sum(e => e.UnitCost) ?? 0;
                    // Count below equals this value, because every loaded row falls in the current
                    // year.
                    Data.TotalInvoices = InvoicesData.Count();
                    Data.Count = MonthlyReport.Sum(e => e.Count);
                    Data.Value = "السنة الحالية";
                }
                return Data;
            }
            catch (Exception Ex)
            {
                DB.Operation.AddSystemBug(Ex, "AssetStatisticsModel.getCurrentYearSaleReport", "AssetInspector..Mobile.Server", "System");
                return Data;
            }
        }

        /// <summary>
        /// Uses the same load and series as the yearly sale report. The totals cover the current
        /// week, from the last Sunday on.
        /// </summary>
        public static async Task<AssetSalesStatisticsViewModel> getWeeklySaleReport(int? LocationID)
        {
            AssetSalesStatisticsViewModel Data = new AssetSalesStatisticsViewModel();
            try
            {
                using (AssetInspector.DB.AssetInspectorEntities Context = new DB.AssetInspectorEntities())
                {
                    var LocationList = Context.GetHierarchicalLocations(LocationID ?? 11).Select(e => e.LocationID);
                    List<int> DestroyedStateList = new List<int> { 18, 19, 20 };

                    // Same load as the yearly sale report. The week filter is applied in memory
                    // below.
                    var InvoicesData = await Context.v_SaleReport.Where(x => x.SalesDate.Year == DateTime.Now.Year &&
                                       !DestroyedStateList.Contains(x.FormStateID) &&
                                      (!LocationID.HasValue || LocationList.Contains(x.LocationID)))
                                        .Select(k => new { k.InvoiceSalesID, k.UnitCost, k.SalesDate }).ToListAsync();

                    var MonthlyReport = InvoicesData.Where(x => x.SalesDate.Year == DateTime.Now.Year).GroupBy(e => e.SalesDate.Month, (key, group) =>
                                                     new SalesReportModel(key.ToString().PadLeft(2, '0') + "-" + DateTime.Now.Year.ToString(),
                                                     group.Count())).OrderBy(e => e.date).ToList();

                    var WeeklyReport = InvoicesData.Where(x => x.SalesDate.Month == DateTime.Now.Month).GroupBy(
                                        e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                        .OrderBy(e => e.Key).Select(key => new SalesReportModel(key.Key.ToString("dd-MM-yyyy"), key.Count())).ToList();

                    var DailyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month)
                                                                     .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                                                     .Select(key => new DailySalesReportModel(DateTime.Parse(key.Key.ToString()).ToString("dddd"),
                                                                     DateTime.Parse(key.Key.ToString()), key.Count())).OrderBy(e => e.dateNum).ToList();

                    var HourlyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month &&
                                                                                x.SalesDate.Hour >= 10 & x.SalesDate.Hour <= 24).ToList()
                                                                                .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day, e.SalesDate.Hour, 0, 0))
                                                                                .Select(key => new SalesReportModel(key.Key.Hour.ToString().PadLeft(2, '0'), key.Count())).ToList();

                    // The current week from the most recent Sunday, as in the weekly invoice
                    // report.
                    var WeeklyReportData = InvoicesData.Where(e => e.SalesDate >= DateTime.Today.AddDays(-(int)DateTime.Today.DayOfWeek)).ToList();

                    // Sums this week's UnitCost. Rows of 100, null and 50 give 150.
                    var WeeklySum = WeeklyReportData.Sum(e => e.UnitCost);

                    // The same string-ordered grouping as the weekly invoice report. TotalInvoices
                    // and Count both equal the number of rows of this week.
                    var Weeklyreport = WeeklyReportData.GroupBy(
                                        e => e.SalesDate.ToString("dd-MM-yyyy")).OrderBy(e => e.Key).Select(key => new SalesReportModel(key.Key.ToString(), key.Count())).ToList();

                    // The series fields hold the month, day and hour series, not this week's
                    // grouping.
                    Data.WeeklySaleReport = WeeklyReport;
                    Data.MonthlySaleReport = MonthlyReport;
                    Data.HourlySaleReport = HourlyReport;
                    Data.DailySaleReport = DailyReport;
                    Data.TotalCost = WeeklySum ?? 0;
                    Data.TotalInvoices = Weeklyreport.Sum(e => e.Count);
                    Data.Count = Weeklyreport.Sum(e => e.Count);
                    // A fixed Arabic label for this period.
                    Data.Value = "الإسبوع الحالي";
                }
                return Data;
            }
            catch (Exception Ex)
            {
                DB.Operation.AddSystemBug(Ex, "AssetStatisticsModel.getWeeklySaleReport", "AssetInspector..Mobile.Server", "System");
                return Data;

            }
        }

        /// <summary>
        /// Uses the same load and series as the yearly sale report. The totals cover only rows
        /// whose day and month match today.
        /// </summary>
        public static async Task<AssetSalesStatisticsViewModel> getDailySaleReport(int? LocationID)
        {
            AssetSalesStatisticsViewModel Data = new AssetSalesStatisticsViewModel();
            try
            {
                using (AssetInspector.DB.AssetInspectorEntities Context = new DB.AssetInspectorEntities())
                {
                    var LocationList = Context.GetHierarchicalLocations(LocationID ?? 11).Select(e => e.LocationID);
                    List<int> DestroyedStateList = new List<int> { 18, 19, 20 };

                    var InvoicesData = await Context.v_SaleReport.Where(x => x.SalesDate.Year == DateTime.Now.Year &&
                                       !DestroyedStateList.Contains(x.FormStateID) &&
                                      (!LocationID.HasValue || LocationList.Contains(x.LocationID)))
                                        .Select(k => new { k.InvoiceSalesID, k.UnitCost, k.SalesDate }).ToListAsync();

                    var MonthlyReport = InvoicesData.Where(x => x.SalesDate.Year == DateTime.Now.Year).GroupBy(e => e.SalesDate.Month, (key, group) =>
                                                     new SalesReportModel(key.ToString().PadLeft(2, '0') + "-" + DateTime.Now.Year.ToString(),
                                                     group.Count())).OrderBy(e => e.date).ToList();

                    var WeeklyReport = InvoicesData.Where(x => x.SalesDate.Month == DateTime.Now.Month).GroupBy(
                                        e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                        .OrderBy(e => e.Key).Select(key => new SalesReportModel(key.Key.ToString("dd-MM-yyyy"), key.Count())).ToList();

                    var DailyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month)
                                                                     .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                                                     .Select(key => new DailySalesReportModel(DateTime.Parse(key.Key.ToString()).ToString("dddd"),
                                                                     DateTime.Parse(key.Key.ToString()), key.Count())).OrderBy(e => e.dateNum).ToList();

                    var HourlyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month &&
                                                                                x.SalesDate.Hour >= 10 & x.SalesDate.Hour <= 24).ToList()
                                                                                .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day, e.SalesDate.Hour, 0, 0))
                                                                                .Select(key => new SalesReportModel(key.Key.Hour.ToString().PadLeft(2, '0'), key.Count())).ToList();

                    // Selects today's rows by day and month. The year already matches because of
                    // the query.
                    var DailyReportData = InvoicesData.Where(e => e.SalesDate.Day == DateTime.Now.Day && e.SalesDate.Month == DateTime.Now.Month).ToList();

                    // Sums today's UnitCost. Null values add nothing, and no rows give 0.
                    var Dailysum = DailyReportData.Sum(e => e.UnitCost);

                    // All of today's rows share one date key, so there is at most one group, and
                    // its count is today's row count.
                    var Dailyreport = DailyReportData.GroupBy(
                                        e => e.SalesDate.ToString("dd-MM-yyyy")).OrderBy(e => e.Key).Select(key => new SalesReportModel(key.Key.ToString(), key.Count())).ToList();

                    Data.WeeklySaleReport = WeeklyReport;
                    Data.MonthlySaleReport = MonthlyReport;
                    Data.HourlySaleReport = HourlyReport;
                    Data.DailySaleReport = DailyReport;
                    Data.TotalCost = Dailysum ?? 0;
                    Data.TotalInvoices = Dailyreport.Sum(e => e.Count);
                    Data.Count = Dailyreport.Sum(e => e.Count);
                    Data.Value = "اليوم";
                }
                return Data;
            }
            catch (Exception Ex)
            {
                DB.Operation.AddSystemBug(Ex, "AssetStatisticsModel.getDailySaleReport", "AssetInspector..Mobile.Server", "System");
                return Data;
            }
        }

        /// <summary>
        /// Uses the same load and series as the yearly sale report. The totals cover only today's
        /// rows stamped at hour 10 or later.
        /// </summary>
        public static async Task<AssetSalesStatisticsViewModel> getHourlySaleReport(int? LocationID)
        {
            AssetSalesStatisticsViewModel Data = new AssetSalesStatisticsViewModel();
            try
            {
                using (AssetInspector.DB.AssetInspectorEntities Context = new DB.AssetInspectorEntities())
                {
                    var LocationList = Context.GetHierarchicalLocations(LocationID ?? 11).Select(e => e.LocationID);
                    List<int> DestroyedStateList = new List<int> { 18, 19, 20 };

                    var InvoicesData = await Context.v_SaleReport.Where(x => x.SalesDate.Year == DateTime.Now.Year &&
                                       !DestroyedStateList.Contains(x.FormStateID) &&
                                      (!LocationID.HasValue || LocationList.Contains(x.LocationID)))
                                        .Select(k => new { k.InvoiceSalesID, k.UnitCost, k.SalesDate }).ToListAsync();

                    var MonthlyReport = InvoicesData.Where(x => x.SalesDate.Year == DateTime.Now.Year).GroupBy(e => e.SalesDate.Month, (key, group) =>
                                                     new SalesReportModel(key.ToString().PadLeft(2, '0') + "-" + DateTime.Now.Year.ToString(),
                                                     group.Count())).OrderBy(e => e.date).ToList();

                    var WeeklyReport = InvoicesData.Where(x => x.SalesDate.Month == DateTime.Now.Month).GroupBy(
                                        e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                        .OrderBy(e => e.Key).Select(key => new SalesReportModel(key.Key.ToString("dd-MM-yyyy"), key.Count())).ToList();

                    var DailyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month)
                                                                     .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day))
                                                                     .Select(key => new DailySalesReportModel(DateTime.Parse(key.Key.ToString()).ToString("dddd"),
                                                                     DateTime.Parse(key.Key.ToString()), key.Count())).OrderBy(e => e.dateNum).ToList();

                    var HourlyReport = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month &&
                                                                                x.SalesDate.Hour >= 10 & x.SalesDate.Hour <= 24).ToList()
                                                                                .GroupBy(e => new DateTime(e.SalesDate.Year, e.SalesDate.Month, e.SalesDate.Day, e.SalesDate.Hour, 0, 0))
                                                                                .Select(key => new SalesReportModel(key.Key.Hour.ToString().PadLeft(2, '0'), key.Count())).ToList();

                    // Uses the same filter as HourlySaleReport: today's rows from 10:00 onward,
                    // kept as a flat list so the cost can be summed.
                    var HourlyReportData = InvoicesData.Where(x => x.SalesDate.Day == DateTime.Now.Day && x.SalesDate.Month == DateTime.Now.Month &&
                                                                                x.SalesDate.Hour >= 10 & x.SalesDate.Hour <= 24).ToList();

                    // Sums UnitCost for those rows. Null values add nothing.
                    var Hourlysum = HourlyReportData.Sum(e => e.UnitCost);

                    // All rows are from today, so this yields at most one group, and its count is
                    // the row count.
                    var Hourlyreport = HourlyReportData.GroupBy(
                                        e => e.SalesDate.ToString("dd-MM-yyyy")).OrderBy(e => e.Key).Select(key => new SalesReportModel(key.Key.ToString(), key.Count())).ToList();

                    Data.WeeklySaleReport = WeeklyReport;
                    Data.MonthlySaleReport = MonthlyReport;
                    Data.HourlySaleReport = HourlyReport;
                    Data.DailySaleReport = DailyReport;
                    Data.TotalCost = Hourlysum ?? 0;
                    Data.TotalInvoices = Hourlyreport.Sum(e => e.Count);
                    Data.Count = Hourlyreport.Sum(e => e.Count);
                    Data.Value = "ساعة";
                }
                return Data;
            }
            catch (Exception Ex)
            {
                DB.Operation.AddSystemBug(Ex, "AssetStatisticsModel.getHourlySaleReport", "AssetInspector..Mobile.Server", "System");
                return Data;
            }
        }

        /// <summary>
        /// Lists the ten most recent invoices with FormStateID 17, each with a link and a gold
        /// price, then appends a total row with invoice and item stock counts.
        /// </summary>
        public static async Task<List<BranchStockViewModel>> getCurrentStock()
        {
            using (AssetInspector.DB.AssetInspectorEntities Context = new DB.AssetInspectorEntities())
            {

                // Ordering, Take and projection all run in SQL. The second OrderByDescending
                // repeats the date order on the projected Date.
                var Data = await Context.v_InvoiceSales.Where(e => e.FormStateID == 17 ).OrderByDescending(e => e.SalesDate).Take(10).Select(x => new BranchStockViewModel()
                {
                    InvoiceSalesCode = x.SalesCode,
                    ID = x.InvoiceSalesID,
                    Location = x.LocationName,
                    ManagerName = x.ManagerName,
                    Date = x.SalesDate,
                    Count = x.NumOfItem
                }).OrderByDescending(x => x.Date).ToListAsync();
                // A second context serves the gold price lookups, which run one query per invoice
                // inside ForEach below.
                AssetInspectorEntities _context = new AssetInspectorEntities();
                // No order is given, so whichever row the database returns first serves as the
                // reference price and date.
                var item = _context.DailyGoldPrices.FirstOrDefault();
                if(item != null)
                {
                    // Url is set only in this branch, so when no gold price rows exist, the
                    // invoices have no link.
                    Data.ForEach(x =>
                    {
                        x.Url = System.Configuration.ConfigurationManager.AppSettings["WebUrl"] + "/InvoiceSales?id=" + x.ID;
                        // An invoice dated after the reference row gets the reference price.
                        // Otherwise it gets the price row with the highest ID dated on or before
                        // the invoice, falling back to the reference price when none exists. For
                        // example, an invoice on the 5th, with rows dated the 3rd (ID 8) and the
                        // 4th (ID 9), takes the price of ID 9.
                        x.GoldPrice = x.Date > item.Date ? item.Price : _context.DailyGoldPrices.OrderByDescending(y => y.ID).FirstOrDefault(y => y.Date <= x.Date)?.Price ?? item.Price ;
                    });
                }
                else
                {
                    // With no price rows, every invoice shows a price of 0.
                    Data.ForEach(x =>
                    {
                        x.GoldPrice = 0;
                    });
                }
                
                var list = Data.Select(x => x.ID).ToList();
                
                // The stock counts use the set returned for location 11, loaded into a list so
                // that Contains becomes a SQL IN test.
                var Location = Context.GetHierarchicalLocations(11).Select(e => e.LocationID).ToList();
                // Counts rows of v_InvoiceSalesItems in state 17 with an ItemStateID other than
                // 21, with no location filter, unlike the item total below.
                var invoiceStockCount = Context.v_InvoiceSalesItems.Count(e => e.FormStateID == 17 && e.ItemStateID != 21);
                var Item = await Context.InvoiceSalesItems.Where(e => e.FormStateID == 17 && e.ItemStateID != 21 && Location.Contains(e.LocationID)).ToListAsync();
                // Items with a KaratID count by Weight × Quantity and the others by Quantity. Two
                // karat items of 2.5 × 2 and 1 × 3, plus a plain item with quantity 4, give 5 + 3
                // + 4 = 12.
                var itemStockCount =  Item.Where(e => e.KaratID != null).Sum(e => e.Weight * e.Quantity) + Item.Where(e => e.KaratID == null).Sum(e => e.Quantity);
                // The total row goes last, with no ID or Date. Its Count is roods plus items, and
                // the cast to int drops any fraction, so 12.7 becomes 12.
                Data.Add(new BranchStockViewModel() {
                    InvoiceSalesCode = "اجمالى",
                    Location = "اجمالى",
                    ManagerName = "-",
                    Count = invoiceStockCount + (int)itemStockCount.Value,
                    roods = invoiceStockCount,
                    items = (int)itemStockCount.Value
                });
                return Data;
            }
        }

        /// <summary>
        /// Returns cost and item count for each calendar day between startDate and endDate, newest
        /// day first. Both bounds are inclusive and compared on the full timestamp. Days without
        /// rows get no entry.
        /// </summary>
        public static async Task<List<SalesReportViewModel>> getSaleReport(DateTime startDate , DateTime endDate)
        {
            using (AssetInspector.DB.AssetInspectorEntities Context = new DB.AssetInspectorEntities())
            {
                // DbFunctions.TruncateTime makes SQL group by the date part, so 09:00 and 17:30 on
                // the same day share a group. Cost counts a null ExtraUnitCost as 0 and falls back
                // to 0 when the SQL SUM yields null. Count sums NumOfItem.
                var Data = await Context.v_InvoiceSales.Where(e => e.SalesDate >= startDate && e.SalesDate <= endDate)
                    .GroupBy(x => DbFunctions.TruncateTime(x.SalesDate)).Select(x => new SalesReportViewModel()
                    {
                        Date = x.Key.Value,
                        Cost = x.Sum(y => y.UnitCost + (y.ExtraUnitCost ?? 0))?? 0,
                        Count = x.Sum(y => y.NumOfItem),
                    }).OrderByDescending(x=>x.Date).ToListAsync();
                return Data;
            }
        }
    }
}
