/*
 * Builds a sales summary for the current calendar year, optionally limited to the location ids
 * that LocationModel.GetChiledLocationId returns for a given location. One database context feeds
 * several reads: a sum of sale-item counts, a sum of item sale weights, per-month totals of sale
 * prices, and lookups for branch and root location names. The monthly totals fill parallel name
 * and value arrays on the returned model. Any exception is logged and turns into a null result.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.ViewModel.Asset;
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel
    {
        public static async Task<InvoiceSalesStatisticsViewModel> getCurrentYearInvoiceReport(int? LocationID)
        {
            try
            {
                InvoiceSalesStatisticsViewModel model = new InvoiceSalesStatisticsViewModel();
                var data = new System.Collections.Generic.List<decimal>();
                var names = new System.Collections.Generic.List<string>();
                // Stays empty when no LocationID is given, and each location filter below then
                // lets every location through.
                var LocationList = Enumerable.Empty<int>().AsQueryable();

                // The count window runs from the start of the current year up to now, with both
                // ends inclusive, as the weight and monthly figures below.
                var dateMin = new DateTime(DateTime.Now.Year, 1, 1);
                var dateMax = DateTime.Now;

                using (var db = new AssetInspectorEntities())
                {
                    if (LocationID.HasValue)
                        LocationList = LocationModel.GetChiledLocationId(LocationID.Value, db);

                    // Sums the item count of each non-deleted sale rather than counting sales, so
                    // two sales with three and four items give 7; the int? cast makes an empty set
                    // sum to null, which then becomes 0.
                    int invoicesCount = (await db.AssetFormSales.Where(e =>
                     e.AssetForm.IsDeleted == false &&
                     (LocationList.Contains(e.LocationID) || !LocationID.HasValue) &&
                    e.CreateDate >= dateMin &&
                    e.CreateDate <= dateMax).SumAsync(e => (int?)e.AssetFormSaleItems.Count)) ?? 0;

                    // The weight query only runs when the year has any items.
                    if (invoicesCount > 0)
                    {
                        model.InvoicesWeight = db.AssetFormSaleItems.Where(e =>
                        e.AssetFormSale.AssetForm.IsDeleted == false &&
                            (!LocationList.Any() || LocationList.Contains(e.AssetFormSale.LocationID)) &&
                          e.AssetFormSale.CreateDate.Year == DateTime.Now.Year)
                          .Sum(i => (decimal?)i.SaleWeight) ?? 0;
                    }
                    else
                        model.InvoicesWeight = 0;
                     
                    // Groups by month number only, so a month with no sales adds no entry, and
                    // with no ordering the entries come in whatever order the query returns them.
                    // A month key of 3 gives the label "3-" followed by the year.
                    var monthlySales = db.AssetFormSales
                        .Where(e => e.AssetForm.IsDeleted == false &&
                        (LocationID == null || LocationList.Contains(e.LocationID)) &&
                        e.CreateDate.Year == DateTime.Now.Year)
                        .GroupBy(x => x.CreateDate.Month, (key, group) => new { date = key + "-" + DateTime.Now.Year, money = group.Sum(i => i.TotalPrice) })
                        .ToList();
                   // names and data stay index-aligned, one label for each monthly total.
                   foreach (var item in monthlySales)
                    {
                        names.Add(item.date);
                        data.Add(item.money);
                    }          

                    model.Branchs = db.Locations
                        .Where(e => e.LocationTypeID == 25)
                                        .Select(k => new
                                        {
                                            k.LocationID,
                                            k.LocationName
                                        }).ToList();

                    model.ItemsValue = data.ToArray();
                    model.ItemsName = names.ToArray();
                    model.InvoicesCount = invoicesCount;
                    // Rounds the sum of all monthly totals to whole units, so totals of 10.4 and
                    // 20.3 give 31.
                    model.InvoicesAvgCost = Math.Round(data.Sum(e => e), 0);
                    // Yields null when no location matches.
                    model.RootName = db.Locations.Where(e => e.LocationTypeID == 1 && e.LocationParentPath == null).Select(e => e.LocationName).FirstOrDefault();
                }
                return model;
            }
            catch (Exception exp)
            {
                // Callers receive null instead of a partly filled model after any failure.
                Operation.AddSystemBug(exp, "AssetStatisticsModel.getCurrentYearInvoiceReport", "AssetInspector..Mobile.Server", "System");
                return null;
            }
        }
    }
}
