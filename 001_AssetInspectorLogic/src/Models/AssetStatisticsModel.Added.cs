/*
 * Turns statistic rows into per-day series and into counts per class, location, employee and Lend
 * value. The wrappers that take a Task await the loaded rows and pass them to generic List
 * versions. Those versions read each row's members by name through RowValue, keep the rows
 * InWindow accepts and then look up names in a context of their own. Per-day series are grouped in
 * the database for v_Statistic queries and in memory for loaded lists. ClassificationTreeViewModel
 * widens a list of top-level classes so that classes whose ancestors are missing also become
 * roots.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Logic.ViewModel.Asset;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Models
{
    // Helpers the other pieces call: the FetchAssetStatistics series and splits.
    public static partial class AssetStatisticsModel
    {
        #region Statistic series and splits (FetchAssetStatistics)

        // Rows of one statistic type counted per calendar day, oldest day first.
        private static async Task<List<CommonEventsViewmodel>> dataListbyDateGroupwise(IQueryable<v_Statistic> data, StatisticType type)
        {
            // TruncateTime runs in SQL, so rows are grouped by calendar day; the nullable key is
            // unwrapped after loading.
            var days = await data.Where(x => x.StatisticType == (int)type)
                                 .GroupBy(x => DbFunctions.TruncateTime(x.date))
                                 .Select(g => new { Date = g.Key, AssetCount = g.Count() })
                                 .OrderBy(e => e.Date).ToListAsync();
            return days.Select(e => new CommonEventsViewmodel { Date = e.Date.Value, AssetCount = e.AssetCount }).ToList();
        }

        // The same per-day count for loaded rows, dated by their "date" member.
        private static Task<List<CommonEventsViewmodel>> dataListbyDateGroupwiseList<T>(List<T> data)
        {
            // OfType<DateTime> drops rows that have no "date" member or a null date. The work is
            // synchronous and returned as an already finished task.
            return Task.FromResult(data.Select(e => RowValue(e, "date")).OfType<DateTime>()
                                       .GroupBy(e => e.Date).OrderBy(e => e.Key)
                                       .Select(g => new CommonEventsViewmodel { Date = g.Key, AssetCount = g.Count() }).ToList());
        }

        // Rows of one statistic type on the calendar day of date.
        private static int dataListbycommonEventsGroupwise(IQueryable<v_Statistic> data, StatisticType type, DateTime date)
        {
            DateTime day = date.Date;
            // The count query runs right away. The day is computed beforehand, so only the column
            // is truncated in SQL.
            return data.Count(x => x.StatisticType == (int)type && DbFunctions.TruncateTime(x.date) == day);
        }

        private static async Task<List<ClassificationQuantity>> AssetStatisticsGroupByClass(List<int> LocationList, Task<List<v_Statistic>> data, AssetInspectorEntities.Resource resource, DateTime dateMin, DateTime dateMax)
        {
            // These wrappers only await the rows and pass them on, with T as v_Statistic.
            return await AssetStatisticsGroupByClassList(LocationList, await data, resource, dateMin, dateMax);
        }

        private static async Task<List<LocationQuantity>> AssetStatisticsGroupByLocation(List<int> LocationList, Task<List<v_Statistic>> data, AssetInspectorEntities.Resource resource, DateTime dateMin, DateTime dateMax)
        {
            return await AssetStatisticsGroupByLocationList(LocationList, await data, resource, dateMin, dateMax);
        }

        private static async Task<List<EmployeeAssetQuantity>> AssetStatisticsGroupByEmployee(List<int> LocationList, Task<List<v_Statistic>> data, AssetInspectorEntities.Resource resource, DateTime dateMin, DateTime dateMax)
        {
            return await AssetStatisticsGroupByEmployeeList(LocationList, await data, resource, dateMin, dateMax);
        }

        private static async Task<List<SalesReportModel>> AssetStatisticsGroupByLendOrReturn(List<int> LocationList, Task<List<v_Statistic>> data, AssetInspectorEntities.Resource resource, DateTime dateMin, DateTime dateMax, int? value)
        {
            return await AssetStatisticsGroupByLendOrReturnList(LocationList, await data, resource, dateMin, dateMax, value);
        }

        // In-window rows counted per class, largest first.
        private static async Task<List<ClassificationQuantity>> AssetStatisticsGroupByClassList<T>(List<int> LocationList, List<T> data, AssetInspectorEntities.Resource resource, DateTime dateMin, DateTime dateMax)
        {
            // Convert.ToInt32 turns a null or missing ClassID into 0, so such rows are counted
            // under class 0.
            var counts = InWindow(LocationList, data, resource, dateMin, dateMax).GroupBy(e => Convert.ToInt32(RowValue(e, "ClassID"))).ToDictionary(g => g.Key, g => g.Count());
            var ids = counts.Keys.ToList();
            using (var db = new AssetInspectorEntities())
            {
                var classes = await db.AssetsClassfications.Where(e => ids.Contains(e.ClassID)).Select(e => new { e.ClassID, e.ClassName }).ToListAsync();
                // A counted class with no row in AssetsClassfications stays in the list with a
                // null name.
                return counts.Select(e => new ClassificationQuantity { ClassId = e.Key, ClassName = classes.Where(c => c.ClassID == e.Key).Select(c => c.ClassName).FirstOrDefault(), AssetCount = e.Value })
                             .OrderByDescending(e => e.AssetCount).ToList();
            }
        }

        // In-window rows counted per location, largest first.
        private static async Task<List<LocationQuantity>> AssetStatisticsGroupByLocationList<T>(List<int> LocationList, List<T> data, AssetInspectorEntities.Resource resource, DateTime dateMin, DateTime dateMax)
        {
            var counts = InWindow(LocationList, data, resource, dateMin, dateMax).GroupBy(e => Convert.ToInt32(RowValue(e, "LocationID"))).ToDictionary(g => g.Key, g => g.Count());
            var ids = counts.Keys.ToList();
            using (var db = new AssetInspectorEntities())
            {
                var locations = await db.Locations.Where(e => ids.Contains(e.LocationID)).ToListAsync();
                // The list is built from the loaded locations, so a counted ID with no Locations
                // row is left out; every loaded ID is a key of counts, so the lookup cannot miss.
                return locations.Select(e => new LocationQuantity { LocationId = e.LocationID, LocationName = e.LocationName, LocationCode = e.LocationCode, LocationParentPath = e.LocationParentPath, AssetCount = counts[e.LocationID] })
                                .OrderByDescending(e => e.AssetCount).ToList();
            }
        }

        // In-window rows counted per employee, largest first.
        private static async Task<List<EmployeeAssetQuantity>> AssetStatisticsGroupByEmployeeList<T>(List<int> LocationList, List<T> data, AssetInspectorEntities.Resource resource, DateTime dateMin, DateTime dateMax)
        {
            var counts = InWindow(LocationList, data, resource, dateMin, dateMax).GroupBy(e => Convert.ToInt32(RowValue(e, "EmployeeID"))).ToDictionary(g => g.Key, g => g.Count());
            var ids = counts.Keys.ToList();
            using (var db = new AssetInspectorEntities())
            {
                var employees = await db.Employees.Where(e => ids.Contains(e.EmployeeID)).ToListAsync();
                // Names read "[code] " followed by the first name, for example "[E7] " plus the
                // first name. Employee IDs with no Employees row are left out, as with locations.
                return employees.Select(e => new EmployeeAssetQuantity { EmployeeID = e.EmployeeID, EmployeeCode = e.EmployeeCode, EmployeeName = "[" + e.EmployeeCode + "] " + e.FirstName, AssetCount = counts[e.EmployeeID] })
                                .OrderByDescending(e => e.AssetCount).ToList();
            }
        }

        // In-window rows counted per Lend value; a value keeps only that location and those below it.
        private static Task<List<SalesReportModel>> AssetStatisticsGroupByLendOrReturnList<T>(List<int> LocationList, List<T> data, AssetInspectorEntities.Resource resource, DateTime dateMin, DateTime dateMax, int? value)
        {
            // With value 4, rows at location 4 or with "/4/" in LocationParentPath are kept, and a
            // null path counts as empty. With no value, every in-window row is grouped.
            return Task.FromResult(InWindow(LocationList, data, resource, dateMin, dateMax)
                .Where(e => !value.HasValue || Convert.ToInt32(RowValue(e, "LocationID")) == value
                            || (Convert.ToString(RowValue(e, "LocationParentPath")) ?? "").Contains("/" + value + "/"))
                .GroupBy(e => Convert.ToString(RowValue(e, "Lend")))
                .Select(g => new SalesReportModel(g.Key, g.Count())).OrderByDescending(e => e.Count).ToList());
        }

        // Rows at the locations dated from dateMin's day to dateMax's day (audits by AuditDate, the rest by date).
        private static List<T> InWindow<T>(List<int> LocationList, List<T> data, AssetInspectorEntities.Resource resource, DateTime dateMin, DateTime dateMax)
        {
            // Audited rows are dated by AuditDate; rows of every other resource are dated by date.
            string dateName = resource == AssetInspectorEntities.Resource.Audited ? "AuditDate" : "date";
            // Both bounds are compared by day and are inclusive, so a row at 09:00 on dateMin's
            // day is kept even when dateMin is 15:00. Rows whose date member is missing or null
            // fail the pattern test and are dropped.
            return data.Where(e => LocationList.Contains(Convert.ToInt32(RowValue(e, "LocationID")))
                                   && RowValue(e, dateName) is DateTime date && date.Date >= dateMin.Date && date.Date <= dateMax.Date).ToList();
        }

        // A row's member by name, ignoring case (ClassId and ClassID alike); null when the row has none.
        private static object RowValue(object row, string name)
        {
            // Reflection runs once per row and member. GetProperty throws AmbiguousMatchException
            // when two members differ only by case.
            return row.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)?.GetValue(row, null);
        }

        // Also roots: classes none of whose ancestors made the list (inactive or deleted), so each class has one root.
        private static void ClassificationTreeViewModel(List<ClassificationQuantity> ClassList, ref List<ClassificationQuantity> TopLevelClassList)
        {
            // The old list is held in a local because a lambda cannot use a ref parameter, and the
            // parameter is replaced below.
            var roots = TopLevelClassList;
            // A class is added when it is not already a root and no other class in ClassList is
            // its parent or has its ID in the class's path. With classes 3 (parent 1, path "/1/")
            // and 5 (parent 3, path "/1/3/") and class 1 absent, 3 is added and 5 is not. Every
            // entry needs a non-null AssetClass.
            TopLevelClassList = roots.Concat(ClassList.Where(e => !roots.Contains(e) && !ClassList.Any(p => p != e
                                    && (p.AssetClass.ClassID == e.AssetClass.ParentClassID || (e.AssetClass.ParentClassPath ?? "").Contains("/" + p.AssetClass.ClassID + "/"))))).ToList();
        }

        #endregion
    }
}
