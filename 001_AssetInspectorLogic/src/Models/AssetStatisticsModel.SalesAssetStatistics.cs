/*
 * Builds chart data for sales statistics on assets whose AssetStateID is 7, optionally limited to
 * a location and the locations LocationModel returns for it. The tab argument picks the time
 * window and chart granularity. Tab 0 gives months of the year, 1 weeks of the month, 2 days of
 * the week, and anything else hours of today. Transaction logs are fetched once, collapsed to one
 * row per asset, and reused for the totals and the per-bucket counts. Any exception is logged and
 * turns into a null result.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using AssetInspector.DB;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.ViewModel.Asset;

namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel
    {
        /// <summary>
        /// Returns the filled view model, or null if anything throws; a null or out-of-range tab
        /// still yields totals but empty ItemsValue and ItemsName arrays.
        /// </summary>
        public static async Task<AssetSalesStatisticsViewModel?> GetAssetStatistics(int? value, int? tab)
        {
            try
            {
                AssetSalesStatisticsViewModel rslt = new();
                // Taking the Date part drops the time of day, so dateMin is midnight on
                // the first day of the current month.
                DateTime dateMin = (DateTime.Now.AddDays(-(DateTime.Now.Day - 1))).Date;
                // DayOfWeek counts Sunday as 0, so on a Wednesday this steps back 3 days to Sunday
                // midnight.
                DateTime dateMinWeek = (DateTime.Now.AddDays(-(int)DateTime.Now.DayOfWeek)).Date;
                // Yesterday at midnight, used by the default branch, which covers a null tab and
                // tab 3.
                DateTime dateMinDay = (DateTime.Now.AddDays(-1)).Date;
                // Starts empty so the query compiles when no location is given; the filter then
                // short-circuits on !value.HasValue.
                IQueryable<int> locationList = Enumerable.Empty<int>().AsQueryable();
                // January 1 of the current year: on 15 March, AddMonths(-2) gives 15 January and
                // AddDays(-14) gives 1 January.
                DateTime dateMin2 = (DateTime.Now.AddMonths(-DateTime.Now.Month + 1)).AddDays(-DateTime.Now.Day + 1).Date;
                DateTime dateMax = DateTime.Now;

                switch (tab)
                {
                    case 0: dateMin = dateMin2; break;
                    case 1: break;
                    case 2: dateMin = dateMinWeek; break;
                    default: dateMin = dateMinDay; break;

                }
                using (var db = new AssetInspectorEntities())
                {
                    // locationList stays an IQueryable, so Contains is composed into the database
                    // query rather than run in memory.
                    if (value.HasValue)
                        locationList = LocationModel.GetChiledLocationId((int)value, db);
                    // Grouping by AssetID counts each asset once; Weight, ExtraUnitCost and date
                    // are separate maxima, so they may come from different log rows. ToListAsync
                    // materializes the result, so everything after this runs in memory.
                    var query1 =await db.AssetTransactionLogs.Where(e => (
                         !value.HasValue || locationList.Contains(e.LocationID)) &&
                         e.Asset.AssetStateID == 7 &&
                         e.TransactionDate >= dateMin &&
                         e.TransactionDate <= dateMax &&
                         e.IsRemoved == false).GroupBy(e => e.AssetID)
                         .Select(group => new
                         {
                             AssetID = group.Key,
                             Weight = group.Max(x => x.Weight),
                             ExtraUnitCost = group.Max(x => x.ExtraUnitCost),
                             date = group.Max(x => x.TransactionDate)

                         }).ToListAsync();
                    // LocationTypeID 25 selects the branch list for the view model, independent of
                    // the location or tab filters.
                    rslt.Branchs =(db.Locations.Where(e => e.LocationTypeID == 25).Select(k => new { LocationID = k.LocationID, LocationName = k.LocationName })).ToList();
                    rslt.SalesCount = query1.Count();
                    // Average over a nullable sequence yields null when there are no rows, which
                    // becomes 0.
                    rslt.SalesAvgCost =Math.Round(query1.Average(e=>e.ExtraUnitCost)??0,2);
                    // Sum over nullable values skips nulls and gives 0 for no rows; the ??0 covers
                    // the nullable result type.
                    rslt.SalesWeight =Math.Round(query1.Sum(e => e.Weight)??0,2);
                    // Takes the first type-1 location with no parent path; RootName is null if
                    // none exists.
                    rslt.RootName = (db.Locations.Where(e => (e.LocationTypeID == 1 && e.LocationParentPath == null)).Select(e => e.LocationName)).FirstOrDefault();
                    List<int> ItemsValue = new();
                    List<string> ItemsName = new();

                    // Each branch fills ItemsValue and ItemsName in step, so index i of one labels
                    // index i of the other.
                    switch (tab)
                    {
                        case 0:
                            {
                                // Keys are formatted "MM-yyyy" with a zero-padded month, for
                                // example "03-2024", matching the gap-filling format below.
                                var rload = query1.Where(x => x.date.Year == DateTime.Now.Year).OrderBy(e => e.date).GroupBy(x => x.date.Month, (key, group) => new { date = key.ToString().PadLeft(2, '0') + "-" + DateTime.Now.Year.ToString(), assetCount = group.Count() }).ToList();
                                // Adds a zero entry for every month from the current one back to
                                // January that had no sales; in March, i runs 0..2, covering 03,
                                // 02 and 01.
                                for (int i = 0; i < DateTime.Now.Month; i++)
                                {
                                    var cureentDate = DateTime.Now.AddMonths(-i);
                                    if (!rload.Any(e => e.date.Contains(cureentDate.ToString("MM-yyyy"))))
                                        rload.Add(new { date = cureentDate.ToString("MM-yyyy"), assetCount = 0 });
                                }
                                // All labels share one year, so string order on "MM-yyyy" is month
                                // order.
                                rload = rload.OrderBy(e => e.date).ToList();
                                foreach (var add in rload)
                                {
                                    ItemsValue.Add(add.assetCount);
                                    ItemsName.Add(add.date);
                                }
                                break;
                            }
                        case 1:
                            {
                                // Number of weeks reached so far this month: on day 15, ceil(15/7)
                                // is 3, so three buckets are emitted; any value of 4 or more emits
                                // all four.
                                var charge = Math.Ceiling((double)DateTime.Now.Day / 7);
                                string[] week_list = { "الأول", "الثاني", "الثالث", "الأخير" };
                                // The window already starts on the 1st of this month, so this
                                // mainly restates the month restriction.
                                var date1 = query1.Where(x => x.date.Month == DateTime.Now.Month);
                                if (charge >= 1)
                                {

                                    var date = date1.Where(e => e.date.Day >= 1 && e.date.Day <= 7);
                                    ItemsValue.Add(date.Count());
                                    ItemsName.Add("الأسبوع " + week_list[0]);
                                }
                                if (charge >= 2)
                                {
                                    var date = date1.Where(e => e.date.Day > 7 && e.date.Day <= 14);
                                    ItemsValue.Add(date.Count());
                                    ItemsName.Add("الأسبوع " + week_list[1]);
                                }
                                if (charge >= 3)
                                {
                                    var date = date1.Where(e => e.date.Day > 14 && e.date.Day <= 21);
                                    ItemsValue.Add(date.Count());
                                    ItemsName.Add("الأسبوع " + week_list[2]);
                                }
                                if (charge >= 4)
                                {
                                    var date = date1.Where(e => e.date.Day > 21 && e.date.Day <= 31);
                                    ItemsValue.Add(date.Count());
                                    ItemsName.Add("الأسبوع " + week_list[3]);
                                }
                                break;
                            }
                        case 2:
                            {
                                // Labels are weekday names in the current culture, while dateNum
                                // keeps the real date for ordering.
                                var rload = query1.OrderBy(e => e.date).Where(x => x.date >= dateMin && x.date <= dateMax).GroupBy(x => (x.date).Date, (key, group) => new { date = key.ToString("dddd"), dateNum = key, assetCount = group.Count() }).ToList();
                                var cureentt = DateTime.Now;
                                // Fills zero entries from Sunday through today, so a Wednesday
                                // produces four days.
                                for (int op = 0; op <= (int)DateTime.Now.DayOfWeek; op++)
                                {
                                    var cureentDate = cureentt.AddDays(-(int)DateTime.Now.DayOfWeek + op);
                                    if (!rload.Any(e => e.date.Contains(cureentDate.ToString("dddd"))))
                                        rload.Add(new { date = cureentDate.ToString("dddd"), dateNum = cureentDate, assetCount = 0 });
                                }
                                // Ordering by dateNum rather than by name keeps the days in
                                // calendar order.
                                rload = rload.OrderBy(e => e.dateNum).ToList();
                                foreach (var add in rload)
                                {
                                    ItemsValue.Add(add.assetCount);
                                    ItemsName.Add(add.date);
                                }

                                break;
                            }
                        case 3:
                            {
                                // Buckets today's sales by hour from 10 onward; hours are
                                // zero-padded so string order matches numeric order.
                                var rload = query1.OrderBy(e => e.date).Where(x => x.date.Day == DateTime.Now.Day && x.date.Month == DateTime.Now.Month && x.date.Hour >= 10 && x.date.Hour <= 24).GroupBy(x => x.date.Hour, (key, group) => new { date = key.ToString().PadLeft(2, '0'), assetCount = group.Count() }).ToList();

                                // Adds zero entries for missing hours 10 through 23, giving a
                                // fixed 14-slot chart.
                                for (int i = 10; i < 24; i++)
                                {
                                    if (!rload.Any(e => e.date.Contains(i.ToString())))
                                        rload.Add(new { date = i.ToString().PadLeft(2, '0'), assetCount = 0 });
                                }
                                rload = rload.OrderBy(e => e.date).ToList();
                                foreach (var add in rload)
                                {
                                    ItemsValue.Add(add.assetCount);
                                    ItemsName.Add("ساعة " + add.date);
                                }
                                break;
                            }

                    }
                    // The arrays are built inside the using block, and the return leaves it,
                    // disposing the context.
                    rslt.ItemsValue = ItemsValue.ToArray();
                    rslt.ItemsName = ItemsName.ToArray();
                    return rslt;
                }
            }
            catch (Exception ex)
            {
                // Logs the failure through Operation.AddSystemBug; the finally block calls
                // GC.Collect on both the success and failure paths.
                Operation.AddSystemBug(ex, "AssetStatisticsModel.GetAssetStatistics", "AssetInspector..Mobile.Server", "System");
                return null;
            }
            finally { GC.Collect(); }
        }
    }

}
