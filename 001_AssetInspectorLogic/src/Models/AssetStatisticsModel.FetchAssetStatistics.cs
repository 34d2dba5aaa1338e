/*
 * Builds the asset statistics dashboard model from Entity Framework queries over assets,
 * locations, classifications, currencies, employees, inventory audits and the v_Statistics and
 * v_AssetsTobeAudited views. FetchAssetStatistics is the entry point. It derives a one-day window,
 * sets a few summary fields and counts active assets, then hands the model to
 * AssetStatisticsGroupByType, which fills the per-type, per-class, per-location, per-employee and
 * per-day breakdowns and returns the same model. Many queries are scoped to the location IDs
 * returned by GetChildsLocationIDByTopLocation for Common.LocationID, and some also to
 * Common.ClientID or Common.LoginUserID, which act as ambient state shared by every method. Each
 * method that queries opens and disposes its own AssetInspectorEntities context.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Utility;
using AssetInspector.Resuorces.Resources;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Logic.ViewModel.Asset;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Z.EntityFramework.Plus;
using Resources = AssetInspector.Resuorces.Resources.Resources;
using System.Data.Entity;

namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel
    {
        /// <summary>
        /// Returns a populated AssetStatisticsViewModel. value is passed to ServerDate and to the
        /// lend-or-return groupings, and tab is forwarded to AssetStatisticsGroupByType.
        /// </summary>
        public static async Task<AssetStatisticsViewModel> FetchAssetStatistics(int? value, int? tab)
        {
            // The same instance is filled here and then by AssetStatisticsGroupByType, which
            // returns the model it receives, so the assignment from that call keeps the fields set
            // before it.
            AssetStatisticsViewModel vm = new AssetStatisticsViewModel();
            // The helpers called inside this block open separate contexts of their own instead of
            // using db.
            using (var db = new AssetInspectorEntities())
            {
                // ServerDate(value) is evaluated once for each bound. dateMax is that date plus
                // one day, so the window passed on starts at dateMin and ends 24 hours later.
                DateTime dateMin = DateTime.Now.ServerDate(value);
                DateTime dateMax = DateTime.Now.ServerDate(value).AddDays(1);
                // Concatenation of fixed literals, giving the text "$20and$10" rather than a
                // queried currency total.
                vm.AssetGroupSummery = "$20" + "and" + "$10";
                // A fixed number, not derived from any query here; AssetInAudit below is set the
                // same way.
                vm.AssetPurchaseGroupSummeryAmount = 54;
                // Counts every active, non-deleted asset whose classification is not deleted.
                // There is no location or client filter, so the total is not limited to the
                // current location subtree.
                vm.BranchAssetInventoryCount = await AssetBranchInventoryCount();
  
                vm.AssetInAudit = 88;
 
                // Runs last because it overwrites vm with its returned model. It receives the
                // one-day window plus tab and value.
                vm = await AssetStatisticsGroupByType(vm, dateMin, dateMax, tab, value);

            }
            return vm;
        }

        /// <summary>
        /// Counts asset rows, not asset quantities. An asset is counted when it and its location
        /// are active and not deleted, its classification is not deleted, and its LocationID is in
        /// the current location set.
        /// </summary>
        public static async Task<int> BranchAssetPurchaseCount(int? value)
        {
            using (var db = new AssetInspectorEntities())
            {
                // LocationList holds the IDs returned for Common.LocationID. Contains on it inside
                // the query acts as an IN filter on the asset's LocationID.
                var LocationList = db.GetChildsLocationIDByTopLocation(Common.LocationID);
                int PurchaseCountQuatity = 0;
                // The join to Locations exists only to apply the location's IsActive and IsDeleted
                // flags. Each matching asset row adds one to the count.
                int AssetBranchCountList = await (from L in db.Locations
                                                  join A in db.Assets on L.LocationID equals A.LocationID
                                                  where
                                                  L.IsActive == true
                                                  && L.IsDeleted == false
                                                  && A.IsActive == true
                                                  && A.IsDeleted == false
                                                  && A.AssetsClassfication.IsDeleted == false
                                                  && (LocationList.Contains(A.LocationID))
                                                  select A.AssetID).CountAsync();
                // CountAsync cannot return a negative value, so this check and the zero default
                // together return the count as is; no matches give 0.
                if (AssetBranchCountList > 0)
                {
                    PurchaseCountQuatity = AssetBranchCountList;
                }
                return PurchaseCountQuatity;
            }
        }



        /// <summary>
        /// Counts inventory audit rows whose AuditDate lies in the half-open range [startOfDay,
        /// endofDay). An audit stamped exactly at endofDay falls outside it. Example: midnight to
        /// the next midnight covers one full day.
        /// </summary>
        private static async Task<int> AssetInventoryAuditDoneInADay(DateTime startOfDay, DateTime endofDay)
        {
            using (var db = new AssetInspectorEntities())
            {
                // Deleted inventory rows are skipped. Rows are counted, so an asset audited twice
                // inside the range adds two.
                int AssetInventoryAudited = await (from A in db.AssetInventories
                                                   where
                                                   A.AuditDate >= startOfDay
                                                   && A.AuditDate < endofDay
                                                   && A.IsDeleted == false
                                                   select A.AssetID).CountAsync();
                return AssetInventoryAudited;
            }
        }

        /// <summary>
        /// Builds a text total of purchase value per location currency, for example "USD 750 + EUR
        /// 40", or returns null when nothing qualifies. An asset's purchase value is its Quantity
        /// times the value of its PurchasePrice property. These values are summed separately for
        /// each CurrencyId of the asset's location.
        /// </summary>
        private static async Task<string> AssetGroupSummery(int? value)
        {
            using (var db = new AssetInspectorEntities())
            {
                // The same location ID set as elsewhere, used to limit both currency and asset
                // queries to the current subtree.
                var LocationList = db.GetChildsLocationIDByTopLocation(Common.LocationID);
                // Reads the title of the first active local store currency of the current client
                // within the subtree, or null when there is none.
                var localCurrency = await (from S in db.StoreCurrencies
                                           join C in db.Currencies on S.CurrencyType equals C.CurrencyID
                                           where
                                           S.IsActive == true
                                           && S.IsDeleted == false
                                           && C.IsActive == true
                                           && C.IsDeleted == false
                                           && S.IsLocal == true
                                           && S.ClientID == Common.ClientID
                                           && (LocationList.Contains(S.LocationID))
                                           select C.Title).FirstOrDefaultAsync();

                // Joins each asset to its PurchasePrice property row and its location, keeps
                // active assets of the current client inside the subtree, and groups them by the
                // location's CurrencyId so that each currency yields one summed row.
                var AssetGroupSummeryAmount = await (from A in db.Assets
                                                     join AP in db.AssetProperties on A.AssetID equals AP.AssetID
                                                     join L in db.Locations on A.LocationID equals L.LocationID
                                                     where
                                                     AP.FieldNameID == (int)PropertyField.PurchasePrice
                                                     && A.IsActive == true
                                                     && A.IsDeleted == false
                                                     && A.AssetsClassfication.IsDeleted == false
                                                     && L.ClientId == Common.ClientID
                                                     && LocationList.Contains(A.LocationID)
                                                     group new { A, AP } by new { L.CurrencyId }
                                                      into grp
                                                     select new
                                                     {
                                                         // Each asset adds Quantity × converted property
                                                         // value. Example: quantity 3 with a price value of
                                                         // 250 adds 750. The cast to decimal? makes the group
                                                         // total nullable.
                                                         purchaseprice = grp.Sum(e => (decimal?)((decimal)e.A.Quantity * System.Convert.ToDecimal(e.AP.Value))),
                                                         CurrencyId = grp.Key.CurrencyId,

                                                     }).ToListAsync();

                // amount starts as null. Appending to a null string with += treats it as empty, so
                // the first currency piece starts the text.
                string amount = null;
                // With no currency groups, the loop is skipped and amount stays null.
                if (AssetGroupSummeryAmount.Count > 0)
                {
                    foreach (var x in AssetGroupSummeryAmount)
                    {
                        // A group whose location has no currency is left out of the text.
                        if (x.CurrencyId != null)
                        {
                            // A separate lookup is issued for each currency group to fetch its
                            // Code. Only active, non-deleted currencies of the current client
                            // qualify.
                            var currencyDetails = await (from C in db.Currencies
                                                         where
                                                         C.IsActive == true
                                                         && C.IsDeleted == false
                                                         && C.CurrencyID == x.CurrencyId
                                                         && C.ClientID == Common.ClientID
                                                         select new
                                                         {
                                                             CurrencyName = C.Code
                                                         }).FirstOrDefaultAsync();
                            // A currency that is not found leaves its group out. Each appended
                            // piece ends with " + " so that pieces can be chained.
                            if (currencyDetails != null)
                                amount += currencyDetails.CurrencyName + " " + x.purchaseprice.ToString() + " + ";
                        }

                    }
                }
                // IsNullOrEmpty covers the case where nothing was appended, and null is returned
                // then.
                if (string.IsNullOrEmpty(amount))
                {
                    amount = null;
                }
                else
                {
                    // Strips the trailing three-character " + " separator. Example: "USD 750 + EUR
                    // 40 + " becomes "USD 750 + EUR 40".
                    amount = amount.Remove(amount.Length - 3);
                }
                return amount;
            }
        }

        /// <summary>
        /// Returns one DateTime for each day from January 1 of the current year through yesterday,
        /// each carrying the current time of day. Today is not included, and on January 1 the list
        /// is empty.
        /// </summary>
        private static List<DateTime> GetDateList()
        {
            List<DateTime> dates = new List<DateTime>();

            // Midnight of January 1 of the current year. Its DayOfYear is always 1.
            DateTime start = new DateTime(DateTime.Now.Year, 01, 01);

            // Because start.DayOfYear is 1, totaldays is today's day of the year minus one.
            // Example: on January 10 it is 9.
            int totaldays = DateTime.Now.DayOfYear - start.DayOfYear;
            // i counts up from -totaldays to -1. In the January 10 example this gives offsets -9
            // to -1, that is January 1 through January 9.
            int i = -totaldays;
            while (i < 0)
            {
                // DateTime.Now is read on every pass, so entries can differ slightly in time of
                // day. Callers that need plain dates take .Date.
                dates.Add(DateTime.Now.AddDays(i));
                i++;
            }

            return dates;
        }

        /// <summary>
        /// Counts asset rows, not their Quantity, with no location or client restriction. Only the
        /// asset's IsActive and IsDeleted flags and its classification's IsDeleted flag filter the
        /// rows.
        /// </summary>
        private static async Task<int> AssetBranchInventoryCount()
        {
            using (var db = new AssetInspectorEntities())
            {
                var assetList = await (from A in db.Assets
                                       where
                                       A.IsActive == true
                                       && A.IsDeleted == false
                                       && A.AssetsClassfication.IsDeleted == false
                                       select new
                                       {
                                           // The single-field projection does not affect the
                                           // result; CountAsync still returns one count for each
                                           // matching row.
                                           A.AssetID
                                       }).CountAsync();

                return assetList;
            }
        }


        #region Asset Statistics PieChart

        /// <summary>
        /// Returns, for each date in v_Statistics rows of StatisticType.Asset inside the location
        /// subtree, the number of rows and the summed BookValue and PurchaseValue. Grouping runs in
        /// the database over all dates, and the date window is applied afterwards in memory.
        /// </summary>
        private static async Task<List<QuantityModel<int, decimal?, decimal?, DateTime>>> AssetStatisticsPieChart(int? value, DateTime dateMin, DateTime dateMax)
        {
            using (AssetInspectorEntities dbContext = new AssetInspectorEntities())
            {
                var LocationList = dbContext.GetChildsLocationIDByTopLocation(Common.LocationID);

                // This only composes a query; it is executed once by the grouped ToListAsync
                // below.
                var data = dbContext.v_Statistics.Where(x => LocationList.Contains(x.LocationID) && x.StatisticType == (int)StatisticType.Asset);
                var list = await (from AQ in data
                                  group AQ by new
                                  {
                                      // Rows are grouped on the full date value, so two rows on
                                      // the same day but with different times form separate
                                      // groups.
                                      AQ.date,
                                  }
                                      into AQG
                                  select new QuantityModel<int, decimal?, decimal?, DateTime>
                                  {
                                      // The sums are cast to decimal? so that a group whose values
                                      // are all null yields null instead of failing when the
                                      // result is read.
                                      count = AQG.Count(),
                                      BookValue = AQG.Sum(x => (decimal?)x.BookValue),
                                      PurchaseValue = AQG.Sum(x => (decimal?)x.PurchaseValue),
                                      date = AQG.Key.date,
                                  }).AsNoTracking().ToListAsync();

                // Keeps dates from dateMin up to the current moment. A date later than now is
                // dropped even when it lies before dateMax.
                list = list.Where(x => x.date <= DateTime.Now && x.date >= dateMin).ToList();

                return list;
            }
        }

        #endregion Asset Statistics PieChart

        /// <summary>
        /// Fills res in place and returns it. The first part builds four statistic sections (count,
        /// counted, audited, audit pending), each with a by-date series and breakdowns by class,
        /// location, employee and lend-or-return. The second part computes class-tree totals,
        /// root-location totals, per-employee totals and a per-day series for the year so far.
        /// </summary>
        private static async Task<AssetStatisticsViewModel> AssetStatisticsGroupByType(AssetStatisticsViewModel res, DateTime dateMin, DateTime dateMax, int? tab, int? value)
        {
            using (AssetInspectorEntities dbContext = new AssetInspectorEntities())
            {
                List<AssetsClassfication> ClassList;
                string ServerImagePath;
                // ClassListCount holds one row per asset with its class ID, quantity and class
                // path. It feeds both the class filter and the class totals below.
                List<AQ<int, int, string>> ClassListCount;

                bool IsEmployee = false;
                // IsEmployee is true when any Employees row has the login user's ID.
                var Emp = await dbContext.Employees.Where(e => e.EmployeeID == Common.LoginUserID).ToListAsync();
                if (Emp.Count > 0)
                    IsEmployee = true;
                // Evaluated once and reused by every subtree filter below, including those inside
                // the grouping helpers.
                var LocationList = dbContext.GetChildsLocationIDByTopLocation(Common.LocationID);

                // EmpData remains an unexecuted query. It matches the login user at exactly
                // Common.LocationID, not at the whole subtree, and keeps the four statistic types
                // used below. Each later use narrows it to one type and runs it again.
                var EmpData = dbContext.v_Statistics.Where(x => x.LocationID == Common.LocationID
                && x.EmployeeID == Common.LoginUserID
                && (x.StatisticType == (int)StatisticType.AssetCount
                  || x.StatisticType == (int)StatisticType.AssetCounted
                  || x.StatisticType == (int)StatisticType.AssetAudit
                  || x.StatisticType == (int)StatisticType.AssetAuditPending));
                // The two branches contain the same statements in the same order. A change made to
                // one branch leaves the other one unchanged.
                if (IsEmployee == true)
                {
                    //Assets Counts Filter IN Date Wise
                    res.AssetsCount = await dataListbyDateGroupwise(EmpData, StatisticType.AssetCount);
                    // Keeps one row per ObjectID, the first of each group. ToListAsync starts the
                    // query but it is not awaited here, so the four grouping calls below receive
                    // the task itself.
                    var ListResult = EmpData.Where(x => x.StatisticType == (int)StatisticType.AssetCount).GroupBy(p => p.ObjectID)
                                .Select(g => g.FirstOrDefault()).ToListAsync();

                    // Each breakdown receives the deduplicated rows, the Resource.Count label and
                    // the window. Only the lend-or-return breakdown also receives value.
                    res.AssetsCountByClass = await AssetStatisticsGroupByClass(LocationList, ListResult, AssetInspectorEntities.Resource.Count, dateMin, dateMax);
                    res.AssetsCountByLocation = await AssetStatisticsGroupByLocation(LocationList, ListResult, AssetInspectorEntities.Resource.Count, dateMin, dateMax);
                    res.AssetsCountByEmployee = await AssetStatisticsGroupByEmployee(LocationList, ListResult, AssetInspectorEntities.Resource.Count, dateMin, dateMax);
                    res.AssetsCountByLendOrReturn = await AssetStatisticsGroupByLendOrReturn(LocationList, ListResult, AssetInspectorEntities.Resource.Count, dateMin, dateMax, value);


                    //Assets CountedFilter IN Date Wise
                    res.AssetsCounted = await dataListbyDateGroupwise(EmpData, StatisticType.AssetCounted);

                    // Same one-row-per-ObjectID reduction, applied to the AssetCounted rows.
                    var ListCounted = EmpData.Where(x => x.StatisticType == (int)StatisticType.AssetCounted).GroupBy(p => p.ObjectID)
                                  .Select(g => g.FirstOrDefault()).ToListAsync();

                    // The same four breakdowns as for counts, labelled with Resource.Counted.
                    res.AssetsCountedByClass = await AssetStatisticsGroupByClass(LocationList, ListCounted, AssetInspectorEntities.Resource.Counted, dateMin, dateMax);
                    res.AssetsCountedByLocation = await AssetStatisticsGroupByLocation(LocationList, ListCounted, AssetInspectorEntities.Resource.Counted, dateMin, dateMax);
                    res.AssetsCountedByEmployee = await AssetStatisticsGroupByEmployee(LocationList, ListCounted, AssetInspectorEntities.Resource.Counted, dateMin, dateMax);
                    res.AssetsCountedByLendOrReturn = await AssetStatisticsGroupByLendOrReturn(LocationList, ListCounted, AssetInspectorEntities.Resource.Counted, dateMin, dateMax, value);

                    //Assets Audit Filter IN Date Wise
                    var assetauditdata = await dbContext.AssetInventories.Where(x => System.Data.Entity.DbFunctions.TruncateTime(x.AuditDate) >= dateMin.Date
                    && System.Data.Entity.DbFunctions.TruncateTime(x.AuditDate) <= dateMax.Date).ToListAsync();

                    // The audits loaded just above are those whose audit day, with the time cut
                    // off, lies between the calendar days of dateMin and dateMax inclusive. With
                    // dateMax one day after dateMin, that spans two calendar days. project loads
                    // every AssetCounted row from v_Statistics into memory, with no location or
                    // employee filter.
                    var project = await dbContext.v_Statistics.Where(x => x.StatisticType == (int)StatisticType.AssetCounted).Select(x => new { x.date, x.ObjectID, x.ClassID, x.LocationID, x.LocationParentPath, x.EmployeeID, x.Lend }).ToListAsync();
                    // In-memory join: each audit is matched to the counted row whose ObjectID
                    // equals the audit's CurrentAssetStatisticID, and that row's date, class,
                    // location, employee and lend fields are copied onto the audit. An audit with
                    // no match is dropped. If several rows share the ObjectID, the audit appears
                    // once for each of them.
                    var assetauditlist = (from A in assetauditdata
                                            join two in project on A.CurrentAssetStatisticID equals two.ObjectID
                                          select new
                                          {
                                              ObjectID = two.ObjectID,
                                              date = two.date,
                                              ClassId = two.ClassID,
                                              LocationId = two.LocationID,
                                              LocationParentPath = two.LocationParentPath,
                                              EmployeeID = two.EmployeeID,
                                              Lend = two.Lend,
                                              AssetID = A.AssetID,
                                              CurrentAssetStatisticID = A.CurrentAssetStatisticID,
                                              AuditDate = A.AuditDate
                                          }).ToList();

                    // The helpers with the List suffix take these materialized in-memory lists,
                    // whereas the others receive query-based data.
                    res.AssetsAudit = await dataListbyDateGroupwiseList(assetauditlist);
                    // One row per ObjectID. The first joined row of each group in list order is
                    // kept.
                    var ListAudit = assetauditlist.GroupBy(p => p.ObjectID).Select(g => g.FirstOrDefault()).ToList();

                    // Audit breakdowns use the Resource.Audited label.
                    res.AssetsAuditByClass = await AssetStatisticsGroupByClassList(LocationList, ListAudit, AssetInspectorEntities.Resource.Audited, dateMin, dateMax);
                    res.AssetsAuditByLocation = await AssetStatisticsGroupByLocationList(LocationList, ListAudit, AssetInspectorEntities.Resource.Audited, dateMin, dateMax);
                    res.AssetsAuditByEmployee = await AssetStatisticsGroupByEmployeeList(LocationList, ListAudit, AssetInspectorEntities.Resource.Audited, dateMin, dateMax);
                    res.AssetsAuditByLendOrReturn = await AssetStatisticsGroupByLendOrReturnList(LocationList, ListAudit, AssetInspectorEntities.Resource.Audited, dateMin, dateMax, value);


                    //Assets Audit Pending Filter IN Date Wise
                    var auditpendingdata = Common.IsMySqlDatabase == true ? await dbContext.v_AssetsTobeAudited.Where(x => System.Data.Entity.DbFunctions.TruncateTime(x.date) >= dateMin.Date
                    && System.Data.Entity.DbFunctions.TruncateTime(x.date) <= dateMax.Date).OrderBy(x => x.LocationID).ThenBy(x => x.ClassID).ToListAsync() : await dbContext.v_AssetsTobeAudited.Where(x => System.Data.Entity.DbFunctions.TruncateTime(x.date) >= dateMin.Date
                    && System.Data.Entity.DbFunctions.TruncateTime(x.date) <= dateMax.Date).ToListAsync();
                    // On MySQL the pending rows loaded above are ordered by LocationID, then
                    // ClassID; otherwise no order is requested. The row kept for each ObjectID by
                    // the reduction below can therefore differ between the two databases.
                    res.AssetsAuditPending = await dataListbyDateGroupwiseList(auditpendingdata);
                    // GroupBy in memory keeps source order within each group, so FirstOrDefault
                    // takes the earliest row of each ObjectID.
                    var ListPending = auditpendingdata.GroupBy(p => p.ObjectID).Select(g => g.FirstOrDefault()).ToList();

                    // Audit-pending breakdowns use the Resource.AuditPending label.
                    res.AssetsAuditPendingByClass = await AssetStatisticsGroupByClassList(LocationList, ListPending, AssetInspectorEntities.Resource.AuditPending, dateMin, dateMax);
                    res.AssetsAuditPendingByLocation = await AssetStatisticsGroupByLocationList(LocationList, ListPending, AssetInspectorEntities.Resource.AuditPending, dateMin, dateMax);
                    res.AssetsAuditPendingByEmployee = await AssetStatisticsGroupByEmployeeList(LocationList, ListPending, AssetInspectorEntities.Resource.AuditPending, dateMin, dateMax);
                    res.AssetsAuditPendingByLendOrReturn = await AssetStatisticsGroupByLendOrReturnList(LocationList, ListPending, AssetInspectorEntities.Resource.AuditPending, dateMin, dateMax, value);
                }
                else
                {

                    //Assets Counts Filter IN Date Wise
                    res.AssetsCount = await dataListbyDateGroupwise(EmpData, StatisticType.AssetCount);
                    // This branch repeats the steps of the employee branch: one-row-per-ObjectID
                    // reduction and the four breakdowns for each statistic type.
                    var ListResult = EmpData.Where(x => x.StatisticType == (int)StatisticType.AssetCount).GroupBy(p => p.ObjectID)
                                .Select(g => g.FirstOrDefault()).ToListAsync();

                    res.AssetsCountByClass = await AssetStatisticsGroupByClass(LocationList, ListResult, AssetInspectorEntities.Resource.Count, dateMin, dateMax);
                    res.AssetsCountByLocation = await AssetStatisticsGroupByLocation(LocationList, ListResult, AssetInspectorEntities.Resource.Count, dateMin, dateMax);
                    res.AssetsCountByEmployee = await AssetStatisticsGroupByEmployee(LocationList, ListResult, AssetInspectorEntities.Resource.Count, dateMin, dateMax);
                    res.AssetsCountByLendOrReturn = await AssetStatisticsGroupByLendOrReturn(LocationList, ListResult, AssetInspectorEntities.Resource.Count, dateMin, dateMax, value);
                    //Assets CountedFilter IN Date Wise
                    res.AssetsCounted = await dataListbyDateGroupwise(EmpData, StatisticType.AssetCounted);

                    var ListCounted = EmpData.Where(x => x.StatisticType == (int)StatisticType.AssetCounted).GroupBy(p => p.ObjectID)
                                  .Select(g => g.FirstOrDefault()).ToListAsync();

                    res.AssetsCountedByClass = await AssetStatisticsGroupByClass(LocationList, ListCounted, AssetInspectorEntities.Resource.Counted, dateMin, dateMax);
                    res.AssetsCountedByLocation = await AssetStatisticsGroupByLocation(LocationList, ListCounted, AssetInspectorEntities.Resource.Counted, dateMin, dateMax);
                    res.AssetsCountedByEmployee = await AssetStatisticsGroupByEmployee(LocationList, ListCounted, AssetInspectorEntities.Resource.Counted, dateMin, dateMax);
                    res.AssetsCountedByLendOrReturn = await AssetStatisticsGroupByLendOrReturn(LocationList, ListCounted, AssetInspectorEntities.Resource.Counted, dateMin, dateMax, value);
                    //Assets Audit Filter IN Date Wise

                    var assetauditdata = await dbContext.AssetInventories.Where(x => System.Data.Entity.DbFunctions.TruncateTime(x.AuditDate) >= dateMin.Date
                    && System.Data.Entity.DbFunctions.TruncateTime(x.AuditDate) <= dateMax.Date).ToListAsync();

                    // All AssetCounted rows are loaded without a location or employee filter, as
                    // in the other branch.
                    var project = await dbContext.v_Statistics.Where(x => x.StatisticType == (int)StatisticType.AssetCounted).Select(x => new { x.date, x.ObjectID, x.ClassID, x.LocationID, x.LocationParentPath, x.EmployeeID, x.Lend }).ToListAsync();

                    // Audits without a counted row with a matching ObjectID are dropped by this
                    // inner join.
                    var assetauditlist = (from A in assetauditdata
                                            join two in project on A.CurrentAssetStatisticID equals two.ObjectID
                                          select new
                                          {
                                              ObjectID = two.ObjectID,
                                              date = two.date,
                                              ClassId = two.ClassID,
                                              LocationId = two.LocationID,
                                              LocationParentPath = two.LocationParentPath,
                                              EmployeeID = two.EmployeeID,
                                              Lend = two.Lend,
                                              AssetID = A.AssetID,
                                              CurrentAssetStatisticID = A.CurrentAssetStatisticID,
                                              AuditDate = A.AuditDate
                                          }).ToList();

                    res.AssetsAudit = await dataListbyDateGroupwiseList(assetauditlist);
                    var ListAudit = assetauditlist.GroupBy(p => p.ObjectID).Select(g => g.FirstOrDefault()).ToList();

                    res.AssetsAuditByClass = await AssetStatisticsGroupByClassList(LocationList, ListAudit, AssetInspectorEntities.Resource.Audited, dateMin, dateMax);
                    res.AssetsAuditByLocation = await AssetStatisticsGroupByLocationList(LocationList, ListAudit, AssetInspectorEntities.Resource.Audited, dateMin, dateMax);
                    res.AssetsAuditByEmployee = await AssetStatisticsGroupByEmployeeList(LocationList, ListAudit, AssetInspectorEntities.Resource.Audited, dateMin, dateMax);
                    res.AssetsAuditByLendOrReturn = await AssetStatisticsGroupByLendOrReturnList(LocationList, ListAudit, AssetInspectorEntities.Resource.Audited, dateMin, dateMax, value);

                    //Assets Audit Pending Filter IN Date Wise
                    var auditpendingdata = Common.IsMySqlDatabase == true ? await dbContext.v_AssetsTobeAudited.Where(x => System.Data.Entity.DbFunctions.TruncateTime(x.date) >= dateMin.Date
                    && System.Data.Entity.DbFunctions.TruncateTime(x.date) <= dateMax.Date).OrderBy(x => x.LocationID).ThenBy(x => x.ClassID).ToListAsync() : await dbContext.v_AssetsTobeAudited.Where(x => System.Data.Entity.DbFunctions.TruncateTime(x.date) >= dateMin.Date
                    && System.Data.Entity.DbFunctions.TruncateTime(x.date) <= dateMax.Date).ToListAsync();
                    // Pending rows come from v_AssetsTobeAudited within the same inclusive
                    // calendar-day range.
                    res.AssetsAuditPending = await dataListbyDateGroupwiseList(auditpendingdata);
                    var ListPending = auditpendingdata.GroupBy(p => p.ObjectID).Select(g => g.FirstOrDefault()).ToList();

                    res.AssetsAuditPendingByClass = await AssetStatisticsGroupByClassList(LocationList, ListPending, AssetInspectorEntities.Resource.AuditPending, dateMin, dateMax);
                    res.AssetsAuditPendingByLocation = await AssetStatisticsGroupByLocationList(LocationList, ListPending, AssetInspectorEntities.Resource.AuditPending, dateMin, dateMax);
                    res.AssetsAuditPendingByEmployee = await AssetStatisticsGroupByEmployeeList(LocationList, ListPending, AssetInspectorEntities.Resource.AuditPending, dateMin, dateMax);
                    res.AssetsAuditPendingByLendOrReturn = await AssetStatisticsGroupByLendOrReturnList(LocationList, ListPending, AssetInspectorEntities.Resource.AuditPending, dateMin, dateMax, value);

                }


                // ClassListCount below takes one row for each subtree asset whose classification
                // is active and not deleted. ClassList then loads the whole classification table
                // into memory. It keeps active, non-deleted classes that either hold assets
                // directly or appear as an ancestor in some asset's ParentClassPath, matched as
                // "/id/". Example: an asset of class 7 with path "/2/5/" brings in classes 7, 2
                // and 5.
                ServerImagePath = Resources.ServerImageDisplayPath;
                

                //Class IDs and Asset Counts and Classpath
                ClassListCount = await (from A in dbContext.Assets
                                        where A.IsActive == true
                                        && A.IsDeleted == false
                                        && A.AssetsClassfication.IsDeleted == false
                                        && A.AssetsClassfication.IsActive == true && (LocationList.Contains(A.LocationID))
                                        select new AQ<int, int, string>
                                        {
                                            // ClassCount carries the asset's Quantity cast to int,
                                            // so class totals add up quantities, not asset rows.
                                            ClassID = A.AssetsClassfication.ClassID,
                                            ClassCount = (int)A.Quantity,
                                            ParentClassPath = A.AssetsClassfication.ParentClassPath
                                        }).ToListAsync();

               


                //Getting All Child Classes from the List
                ClassList = (from AC in await dbContext.AssetsClassfications.ToListAsync()
                                   where AC.IsActive == true
                                   && AC.IsDeleted == false
                                       && (ClassListCount.Select(X => X.ClassID).Contains(AC.ClassID)
                                         || ClassListCount.Where(X => !string.IsNullOrEmpty(X.ParentClassPath)).Any(x => x.ParentClassPath.Contains(string.Concat('/', AC.ClassID, '/'))))
                                        
                                   select AC).ToList();



                //Get Child Class Counts
                res.ClassificationQuantity = ClassList.Select(_class => new ClassificationQuantity
                {
                    AssetClass = _class,
                    AssetCountPerClass = (ClassListCount.Any(x => x.ClassID == _class.ClassID) ? ClassListCount.Where(x => x.ClassID == _class.ClassID).Sum(y => y.ClassCount) : 0)
                    + (ClassListCount.Any(x => !string.IsNullOrEmpty(x.ParentClassPath) && x.ParentClassPath.Contains(string.Concat('/', _class.ClassID, '/'))) ? ClassListCount.Where(x => !string.IsNullOrEmpty(x.ParentClassPath) && x.ParentClassPath.Contains(string.Concat('/', _class.ClassID, '/'))).Sum(y => y.ClassCount) : 0),
                    AssetCount = ClassListCount
                                .Where(e => e.ClassID == _class.ClassID
                                || (!string.IsNullOrEmpty(e.ParentClassPath) && e.ParentClassPath.Contains("/" + _class.ClassID.ToString() + "/")))
                                .Sum(e => e.ClassCount)
                }).OrderByDescending(x => x.AssetCount).Where(c=>c.AssetCount>0).ToList();


                //Get Root Classes
                List<ViewModel.ClassificationQuantity> TopLevelClassList = new List<ViewModel.ClassificationQuantity>();

                // In ClassificationQuantity, AssetCount sums rows whose class is this class or
                // whose ParentClassPath contains "/id/". The slashes stop class 2 from matching
                // "/12/5/". Example: class 2 has a direct asset of quantity 3 and a class-7 asset
                // of quantity 4 with path "/2/5/", so its total is 7. Classes with a total of 0
                // are dropped and the rest are sorted in descending order. Root classes are those
                // whose ParentClassID is null or 0.
                TopLevelClassList = res.ClassificationQuantity.AsQueryable().Where(e => (e.AssetClass.ParentClassID.HasValue == false || e.AssetClass.ParentClassID == 0)).ToList();

                //Categorized Root Class Count with all child classes
                ClassificationTreeViewModel(res.ClassificationQuantity, ref TopLevelClassList);

                // TopLevelClassList goes to ClassificationTreeViewModel by ref, so that call may
                // replace the list. Whatever the list holds afterwards is sorted by AssetCount,
                // highest first, with zero totals removed.
                res.TopLevelClassificationQuantity = TopLevelClassList.OrderByDescending(x => x.AssetCount).Where(c=>c.AssetCount>0).ToList();


                //Branch and ASsets
                var TopLevelLocationIDList = await dbContext.Locations.Where(l => (l.ParentLocationID.HasValue == false || l.ParentLocationID == 0)
  && LocationList.Contains(l.LocationID)).ToListAsync();

                //Asset Count with Location ID and Parent Location Path
                var AssetList = await (from A in dbContext.Assets
                                       where A.IsActive == true
                                       && A.IsDeleted == false
                                       && A.AssetsClassfication.IsDeleted == false
                                       && A.AssetsClassfication.IsActive == true && LocationList.Contains(A.LocationID)
                                       select new AR<int, int, int?, string, IEnumerable<int>>
                                       {
                                           // Each asset contributes its Quantity together with its
                                           // location's parent ID and path. branchIds is a
                                           // subquery of active, non-deleted branches whose
                                           // location is an ancestor in the path, is the asset's
                                           // own location, or is Common.LocationID.
                                           LocationID = A.LocationID,
                                           AssetCount=  (int)A.Quantity,
                                           ParentLocationID = A.Location.ParentLocationID,
                                           LocationParentPath = A.Location.LocationParentPath,
                                           branchIds = dbContext.Branches.Where(x => x.IsDeleted == false && x.IsActive == true
                                           && (A.Location.LocationParentPath.Contains("/" + x.LocationID.ToString() + "/")
                                           || A.LocationID == x.LocationID || (x.LocationID == Common.LocationID))).Select(x => x.BranchID)
                                       }).ToListAsync();

                    // Root locations are those inside the subtree with a null or 0 parent. Each
                    // gets the summed quantity of assets at that location or below it in
                    // LocationParentPath. Only assets whose own location has a non-null
                    // ParentLocationID take part. Example: root 3 with quantity 2 at path "/3/8/"
                    // and quantity 5 at path "/3/" totals 7. Roots with a total of 0 are kept.
                    res.LocationQuantity = TopLevelLocationIDList.Select(_location => new LocationQuantity
                    {
                        Location = _location,
                        AssetCount = AssetList.Where(e => e.ParentLocationID.HasValue && (e.LocationID == _location.LocationID
                        || (!string.IsNullOrEmpty(e.LocationParentPath) && e.LocationParentPath.Contains("/" + _location.LocationID.ToString() + "/")))).Sum(e => e.AssetCount)

                    }).OrderByDescending(x => x.AssetCount).ToList();

                //Asset Count by Employee ID
                var AssetListEmployee = await (from A in dbContext.Assets
                                               where A.IsActive == true
                                               && A.IsDeleted == false
                                               && A.AssetsClassfication.IsDeleted == false
                                               && A.AssetsClassfication.IsActive == true && LocationList.Contains(A.LocationID)
                                               select new { EmployeeID = A.AssetForm.NewEmployeeID, A.Quantity, A.LocationID }).ToListAsync();

                // Runs synchronously through ToList. It lists active, non-deleted employees
                // located in the subtree, with the display name "[" + code + "] " + first name.
                res.EmployeeAssetQuantity = dbContext.Employees.Where(e => e.IsActive == true
                && e.IsDeleted == false && LocationList.Contains(e.LocationID)).Select(_Employee => new EmployeeAssetQuantity
                {
                    EmployeeID = _Employee.EmployeeID,
                    EmployeeCode = _Employee.EmployeeCode,
                    EmployeeName = "[" + _Employee.EmployeeCode + "] " + _Employee.FirstName

                }).ToList();

                // The quantities loaded above are paired with the NewEmployeeID on each asset's
                // AssetForm. Each employee's count is the sum of quantities assigned to them, and
                // an empty match sums to 0.
                res.EmployeeAssetQuantity.ForEach(_EmployeeAssetCount =>
                {
                    _EmployeeAssetCount.AssetCount = (int)AssetListEmployee.Where(e => e.EmployeeID == _EmployeeAssetCount.EmployeeID).Sum(e => e.Quantity);
                });

                // Sorted by AssetCount, highest first. Employees with no assets stay in the list.
                res.EmployeeAssetQuantity = res.EmployeeAssetQuantity.OrderByDescending(x => x.AssetCount).ToList();


                //Asset count per day for current year
                List<DateTime> dates = GetDateList();

                // For each day from January 1 through yesterday, dataListbycommonEventsGroupwise
                // derives the AssetCount value for that date from EmpData. Date is cut back to
                // midnight to remove the time GetDateList carried, and days with a count of 0 are
                // left out.
                res.AssetCountLastWeek = (from dtList in dates
                                          select new
                                          {
                                              Date = dtList
                                          }).AsEnumerable()
                .Select(u => new CommonEventsViewmodel()
                {
                    Date = u.Date.Date,
                    AssetCount = dataListbycommonEventsGroupwise(EmpData, StatisticType.AssetCount, u.Date)

                }).Where(c => c.AssetCount > 0).ToList();

                // The model received as res, now filled with every section above.
                return res;
            }
        }
    }
}
