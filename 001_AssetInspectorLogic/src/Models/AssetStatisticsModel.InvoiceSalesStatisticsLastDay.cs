/*
 * Builds sales-invoice statistics for the 24 hours up to the current time, optionally narrowed to
 * the locations returned by LocationModel.GetChiledLocationId. A single database context serves
 * every query in order: the sale-item count, the summed sale weight, per-hour price totals for the
 * chart, the location list and the root location name. The per-hour totals fill two parallel
 * arrays of labels and values, and their sum is also stored on the result. Any exception is logged
 * and turns the result into null.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Logic.ViewModel.Asset;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel
    {
        /// <summary>
        /// فاکتورهای فروش سیستم در بازه مشخص کنترل می شود
        /// </summary>
        /// <param name="LocationID">در صورت درج ابتدا مشخص خاص میشود</param>
        public static async Task<InvoiceSalesStatisticsViewModel> GetInvoiceSalesStatistics(int? LocationID = null)
        {
            // Any failure inside, including database errors, is caught below, so callers get null
            // instead of an exception.
            try
            {
                var r = new InvoiceSalesStatisticsViewModel();
                // Values and labels are added in the same loop, so index i in both lists describes
                // the same hour.
                var items = new List<decimal>();
                var itemname = new List<string>();
                //نمودار ستونی نمودار دایره ای//
                IQueryable<int> loc = Enumerable.Empty<int>().AsQueryable();
                // The window is a sliding 24 hours ending now, not the calendar day: called at
                // 09:15 it covers yesterday 09:15 through today 09:15.
                DateTime dateMin = DateTime.Now.AddDays(-1);
                DateTime dateMax = DateTime.Now;

                using (var db = new AssetInspectorEntities())
                {
                    //اگر درخواست بازدید شاخه باشد
                    if (LocationID != null)
                        //مکان های زیر مجموعه خود تعیین میشوند
                        loc = LocationModel.GetChiledLocationId((int)LocationID, db);

                    // Counts the line items of the matching sales, not the sales themselves: two
                    // sales with three items each give 6.
                    var InvoicesCount = await db.AssetFormSales
                                             .Where(a => !a.AssetForm.IsDeleted
                                                         && (!LocationID.HasValue || loc.Contains(a.LocationID))
                                                         && a.CreateDate >= dateMin
                                                         && a.CreateDate <= dateMax)
                                             .SelectMany(e => e.AssetFormSaleItems)
                                             .CountAsync();

                    // The weight sum runs only when at least one item exists, so Sum never runs
                    // over zero rows, and an empty window reports 0.
                    if (InvoicesCount > 0)
                    {
                        r.InvoicesWeight = db.AssetFormSaleItems.Include(e => e.AssetFormSale)
                                             .Where(a => !a.AssetFormSale.AssetForm.IsDeleted
                                                        && (!loc.Any() || loc.Contains(a.AssetFormSale.LocationID))
                                                        && a.AssetFormSale.CreateDate >= dateMin
                                                        && a.AssetFormSale.CreateDate <= dateMax)
                                             .Sum(i => i.SaleWeight);
                    }
                    else
                        r.InvoicesWeight = 0;

                    //نمودار ستونی//

                    var date = DateTime.Now.Date;

                    // Groups by hour of day only, so at 15:30 sales from yesterday 15:30 onward
                    // and today before 15:30 share the key 15. Every label pairs the hour with
                    // today's date, such as 14 followed by "-" and today's date.
                    var InvoiceSales = db.AssetFormSales
                                             .Where(a => !a.AssetForm.IsDeleted
                                                            && (!LocationID.HasValue || loc.Contains(a.LocationID))
                                                            && a.CreateDate >= dateMin
                                                            && a.CreateDate <= dateMax)
                                             .GroupBy(x => x.CreateDate.Hour,
                                                     (key, group) => new
                                                     {
                                                         date = key + "-" + date,
                                                         money = group.Sum(i => i.TotalPrice)
                                                     })
                                             .ToList();


                    foreach (var item in InvoiceSales)
                    {
                        itemname.Add(item.date);
                        items.Add(item.money);
                    }

                    //آمار فاکتورهای فروش برای شاخه ها//

                    r.Branchs = db.Locations.Where(e => e.LocationTypeID == 25)
                                                     .Select(k => new
                                                     {
                                                         k.LocationID,
                                                         k.LocationName,
                                                     }).ToList();

                    // Chart arrays are in the order the grouped query returned them.
                    r.ItemsValue = items.ToArray();
                    r.ItemsName = itemname.ToArray();
                    r.InvoicesCount = InvoicesCount;
                    // Stores the rounded total of the hourly sums, not a mean: 1200.4 and 800.3
                    // give 2000.7, stored as 2001.
                    r.InvoicesAvgCost = Math.Round(items.Sum(e => e));
                    // Takes the first type-1 location with no parent path; RootName stays null
                    // when none exists.
                    r.RootName = db.Locations.Where(e => e.LocationTypeID == 1 && e.LocationParentPath == null)
                                                     .Select(e => e.LocationName)
                                                     .FirstOrDefault();
                }
                return r;
            }
            catch (Exception exc)
            {
                // After logging, null is returned, so callers must check for it before reading the
                // statistics.
                Operation.AddSystemBug(exc, "AssetStatisticsModel.GetInvoiceSalesStatistics", "AssetInspector..Mobile.Server", "System");
                return null;
            }
        }
    }
}
