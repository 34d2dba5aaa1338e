/*
 * Computes sales statistics for the last 30 days, optionally limited to a location and the child
 * locations returned by LocationModel.GetChiledLocationId. One filtered query of non-deleted sales
 * yields a total item count, a total sale weight and four date windows. Each window's price total
 * and label become parallel chart arrays. Branch and root location names come from the same
 * context. Any exception is logged and makes the result null.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.ViewModel.Asset;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Z.EntityFramework.Plus;
using System.Data.Entity;
namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel
    {


        /// <summary>
        ///  إحصائيات  المبيعات 
        /// </summary>
        /// <param name="LocationID"></param>
        /// <returns></returns>
        public static async Task<InvoiceSalesStatisticsViewModel> GetInvoiceSalesStatistics(int? LocationID)
        {
            try
            {
                var Detailsmodel = new InvoiceSalesStatisticsViewModel();
                List<decimal> allcosts = new List<decimal>();
                List<string> alldate = new List<string>();
                // Starts empty, so the weight query's !LocationList.Any() check applies no
                // location filter when no LocationID is given.
                IQueryable<int> LocationList = Enumerable.Empty<int>().AsQueryable();
                DateTime dateMin = DateTime.Now.AddDays(-30);
                DateTime dateMax = DateTime.Now;
                using (var db = new AssetInspectorEntities())
                {
                    if (LocationID != null)
                    {
                        LocationList = LocationModel.GetChiledLocationId(LocationID.Value, db);
                    }
                    // This query is deferred: every later Any, Sum and Min over it or its window
                    // subsets runs its own database query, so all of them must stay inside the
                    // using block.
                    var sales = db.AssetFormSales.Where(e =>
                    e.AssetForm.IsDeleted == false &&
                              (LocationID == null || LocationList.Contains(e.LocationID)) &&
                              e.CreateDate >= dateMin && e.CreateDate <= dateMax);
                    // Sums the item count of each matching sale, for example two sales with 3 and
                    // 4 items give 7. The int? cast lets an empty set come back as null, which
                    // becomes 0.
                    var all = (await db.AssetFormSales.Where(e =>
                    e.AssetForm.IsDeleted == false &&
                              (LocationID == null || LocationList.Contains(e.LocationID)) &&
                              e.CreateDate >= dateMin && e.CreateDate <= dateMax).SumAsync(e => (int?)e.AssetFormSaleItems.Count)) ?? 0;

                    // The weight is summed only when at least one item was counted; otherwise it
                    // is set to 0.
                    if (all > 0)
                    {
                        Detailsmodel.InvoicesWeight = db.AssetFormSaleItems.Include(e => e.AssetFormSale).Where(e => e.AssetFormSale.AssetForm.IsDeleted == false &&
                               (!LocationList.Any() || LocationList.Contains(e.AssetFormSale.LocationID)) &&
                               e.AssetFormSale.CreateDate >= dateMin && e.AssetFormSale.CreateDate <= dateMax).Sum(i => i.SaleWeight);
                    }
                    else
                    {
                        Detailsmodel.InvoicesWeight = 0;
                    }
                    // Window bounds are days 30 to 21, 21 to 14, 14 to 7 and 7 to now, so the
                    // first window spans nine days. Both ends of each window are inclusive.
                    DateTime dfirstweek = DateTime.Now.AddDays(-30);
                    DateTime dsecondweek = DateTime.Now.AddDays(-21);
                    DateTime dthirdweek = DateTime.Now.AddDays(-14);
                    DateTime dforthweek = DateTime.Now.AddDays(-7);
                    var firstweek = sales.Where(x => x.CreateDate <= dsecondweek && x.CreateDate >= dfirstweek);
                    var secondweek = sales.Where(x => x.CreateDate <= dthirdweek && x.CreateDate >= dsecondweek);
                    var theredweek = sales.Where(x => x.CreateDate <= dforthweek && x.CreateDate >= dthirdweek);
                    var forthweek = sales.Where(x => x.CreateDate <= DateTime.Now && x.CreateDate >= dforthweek);


                    // Each window adds exactly one value and one label, in chronological order, so
                    // ItemsValue and ItemsName always hold four entries matched by index. With
                    // sales, the label is the earliest sale date in the window. Otherwise the
                    // value is 0 and the label is the window start, for example an empty second
                    // window gives the date 21 days ago.
                    if (firstweek.Any())
                    {
                        allcosts.Add(firstweek.Sum(i => i.TotalPrice));
                        alldate.Add(firstweek.Select(e => e.CreateDate).Min().ToString("dd-MM-yyyy"));

                    }
                    else
                    {
                        allcosts.Add(0);
                        DateTime ddate = DateTime.Now.AddDays(-30);
                        string x = ddate.ToString("dd-MM-yyyy");
                        alldate.Add(x);
                    }
                    if (secondweek.Any())
                    {
                        allcosts.Add(secondweek.Sum(i => i.TotalPrice));
                        alldate.Add(secondweek.Select(e => e.CreateDate).Min().ToString("dd-MM-yyyy"));
                    }
                    else
                    {
                        allcosts.Add(0);
                        DateTime ddate = DateTime.Now.AddDays(-21);
                        string x = ddate.ToString("dd-MM-yyyy");
                        alldate.Add(x);
                    }

                    if (theredweek.Any())
                    {
                        allcosts.Add(theredweek.Sum(i => i.TotalPrice));
                        alldate.Add(theredweek.Select(e => e.CreateDate).Min().ToString("dd-MM-yyyy"));
                    }
                    else
                    {
                        allcosts.Add(0);
                        DateTime ddate = DateTime.Now.AddDays(-14);
                        string x = ddate.ToString("dd-MM-yyyy");
                        alldate.Add(x);
                    }

                    if (forthweek.Any())
                    {
                        allcosts.Add(forthweek.Sum(i => i.TotalPrice));
                        alldate.Add(forthweek.Select(e => e.CreateDate).Min().ToString("dd-MM-yyyy"));
                    }
                    else
                    {
                        allcosts.Add(0);
                        DateTime ddate = DateTime.Now.AddDays(-7);
                        string x = ddate.ToString("dd-MM-yyyy");
                        alldate.Add(x);
                    }
                    // Lists ID and name pairs for every location of type 25, whatever LocationID
                    // was passed.
                    Detailsmodel.Branchs = db.Locations.Where(e => e.LocationTypeID == 25).Select(k => new { LocationID = k.LocationID, LocationName = k.LocationName }).ToList();
                    Detailsmodel.ItemsValue = allcosts.ToArray();
                    Detailsmodel.ItemsName = alldate.ToArray();
                    Detailsmodel.InvoicesCount = all;
                    // This is the sum of the four window totals, rounded to a whole number with
                    // Math.Round's default round-half-to-even rule, for example 10.5 becomes 10
                    // and 11.5 becomes 12.
                    Detailsmodel.InvoicesAvgCost = Math.Round(allcosts.Sum(e => e));
                    // Takes the first type-1 location with no parent path, or null when there is
                    // none.
                    Detailsmodel.RootName = db.Locations.Where(e => e.LocationTypeID == 1 && e.LocationParentPath == null).Select(e => e.LocationName).FirstOrDefault();

                    return Detailsmodel;
                }
            }
            catch (Exception ex)
            {
                // After logging, the method returns null, so callers must check for null.
                DB.Operation.AddSystemBug(ex, "AssetStatisticsModel.GetInvoiceSalesStatistics", "AssetInspector..Mobile.Server", "System");
                return null;
            }

        }
    }
}
