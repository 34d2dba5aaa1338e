/*
 * Builds sales statistics for the past seven days, optionally limited to the location IDs that
 * LocationModel.GetChiledLocationId returns for a given location. One database context serves
 * every query: a count of sale items, a summed sale weight when that count is positive, and
 * per-day price totals that fill parallel label and value arrays. It also looks up locations of
 * type 25 and a root location name. Any exception is logged and turns into a null result.
 */
using AssetInspector.Logic.ViewModel.Asset;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using AssetInspector.DB;
using AssetInspector.Logic.Model;

namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel
    {
        public static async Task<InvoiceSalesStatisticsViewModel> GetInvoiceSalesStatistics(int? LocationID)
        {
            try
            {
                InvoiceSalesStatisticsViewModel result = new InvoiceSalesStatisticsViewModel();
                List<decimal> data = new List<decimal>();
                List<string> name = new List<string>();
                // Starts empty so the location filters can run when no location is given; the
                // LocationID == null check then lets every sale through.
                IQueryable<int> LocationList = Enumerable.Empty<int>().AsQueryable();
                // The window runs from seven days before now up to now, and both ends are
                // included.
                DateTime dateMin = DateTime.Now.AddDays(-7);
                DateTime dateMax = DateTime.Now;

                using (AssetInspectorEntities db = new AssetInspectorEntities())
                {
                    if (LocationID.HasValue)
                    {
                        LocationList = LocationModel.GetChiledLocationId(LocationID.Value, db);
                    }

                    // The int? cast makes SumAsync return null when no rows match, and ?? turns
                    // that into 0.
                    var count = (await db.AssetFormSales.Where(e => (LocationID == null || LocationList.Contains(e.LocationID))
                            && (e.CreateDate >= dateMin && e.CreateDate <= dateMax)).SumAsync(e => (int?)e.AssetFormSaleItems.Count)) ?? 0;
                    // The weight query runs only when items were counted, and it leaves out sales
                    // whose asset form is deleted.
                    if (count > 0)
                    {
                        result.InvoicesWeight = db.AssetFormSaleItems.Include(e => e.AssetFormSale).Where(e => (e.AssetFormSale.AssetForm.IsDeleted == false && (!LocationList.Any() || LocationList.Contains(e.AssetFormSale.LocationID)))
                           && (e.AssetFormSale.CreateDate >= dateMin && e.AssetFormSale.CreateDate <= dateMax)).Sum(i => i.SaleWeight);
                    }
                    else
                    {
                        result.InvoicesWeight = 0;
                    }
                    // Groups by day of month only and labels each group with that day plus the
                    // current year, so a sale on the 3rd is labelled "3-" followed by the year.
                    db.AssetFormSales.Where(e => ((e.AssetForm.IsDeleted == false) && (LocationID == null || LocationList.Contains(e.LocationID)))
                            && (e.CreateDate >= dateMin && e.CreateDate <= dateMax)).GroupBy(
                        x => x.CreateDate.Day,
                        (key, group) => new { date = key + "-" + DateTime.Now.Year, money = group.Sum(i => i.TotalPrice) }
                        ).ToList().ForEach(i => { name.Add(i.date); data.Add(i.money); });
                    result.Branchs = db.Locations.Where(e => e.LocationTypeID == 25).Select(k => new { LocationID = k.LocationID, LocationName = k.LocationName }).ToList();
                    result.ItemsValue = data.ToArray();
                    result.ItemsName = name.ToArray();
                    result.InvoicesCount = count;
                    // Holds the rounded sum of the daily totals, so 10.4 and 20.3 give 31.
                    result.InvoicesAvgCost = Math.Round(data.Sum(e => e));
                    result.RootName = db.Locations.Where(e => e.LocationTypeID == 1 && e.LocationParentPath == null).Select(e => e.LocationName).FirstOrDefault();
                }
                return result;
            }
            catch (Exception e)
            {
                Operation.AddSystemBug(e, "AssetStatisticsModel.GetInvoiceSalesStatistics", "AssetInspector..Mobile.Server", "System");
                // Callers get null instead of an exception when any query fails.
                return null;
            }
        }
    }
}
