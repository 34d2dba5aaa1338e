/*
 * Totals the sale records in AssetFormSale for one sale type, optionally narrowed by item name,
 * the year of EffectiveDate and location. InvoiceSalesStatistics builds one filtered query, sums
 * several quantity-weighted figures from it while the context is open, and then derives margin
 * figures from those sums. InvoiceSalesStatistics2 calls it for sale types 1 and 2 and keeps only
 * each quantity total.
 */
using AssetInspector.DB;
using AssetInspector.Resuorces;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Logic.Models;
using Z.EntityFramework.Plus;
using System.Data;
using AssetInspector.Logic.ViewModel.Asset;

namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel
    {
        public static async Task<List<SalesReportViewModel>> InvoiceSalesStatistics2(int year)
        {
            var list = new List<SalesReportViewModel>();
            // Sale types 1 and 2 are queried in turn, one entry each, over every item name.
            for(int i = 1;i <=2;i++)
            {
                var rtn = new SalesReportViewModel();
                // The calls run one after another, and each opens and disposes its own context.
                var x = await InvoiceSalesStatistics(i, null, year);
                // Only the quantity sum is kept; the other totals computed for this type are
                // discarded.
                rtn.BranType = x.inv;
                list.Add(rtn);
            }
            return list;
        }
        public static async Task<InvoiceSalesStatisticsViewModel> InvoiceSalesStatistics(int saletype, string ItemName, int? year = null, int? LocationID = null)
        {
            var cs = new InvoiceSalesStatisticsViewModel();

            var lstDataQty = new List<decimal>();
            var lstData = new List<string>();

            using (AssetInspectorEntities context = new AssetInspectorEntities())
            {
                var query = context.AssetFormSale.AsQueryable();

                // Each Where narrows the previous query, so all given filters must hold together.
                query = query.Where(c => c.SalesTypeID == saletype);
                // A null ItemName leaves the item name unfiltered.
                query = query.Where(c => ItemName == null || c.ItemName == ItemName);
                if (year != null)
                {
                    query = query.Where(c => c.EffectiveDate.Year == year);
                }
                if (LocationID != null)
                {
                    // When a location is given, records without a FormFilling are excluded.
                    query = query.Where(c => c.FormFilling != null);
                    query = query.Where(c => c.FormFilling.LocationID == LocationID);
                }

                // Each figure is a separate database sum over the same query. The cast to decimal?
                // makes an empty match return null, which becomes 0 instead of failing.
                cs.inv = await query.SumAsync(c => (decimal?)c.Quantity) ?? 0m;
                cs.centazakat = await query.SumAsync(c => (decimal?)(c.Quantity * c.Fazakat)) ?? 0m;
                cs.art = await query.SumAsync(c => (decimal?)(c.Quantity * c.ArtPrice)) ?? 0m;
                cs.invtarget = await query.SumAsync(c => (decimal?)(c.Quantity * c.InvestmentRate)) ?? 0m;
                cs.counter = await query.SumAsync(c => (decimal?)(c.Quantity * c.Avarez)) ?? 0m;
                cs.jaryan = await query.SumAsync(c => (decimal?)(c.Quantity * c.Jaryan)) ?? 0m;
                cs.netPrice = await query.SumAsync(c => (decimal?)(c.Quantity * c.UnitSalePrice)) ?? 0m;
                cs.OldNetPrice = await query.SumAsync(c => (decimal?)(c.Quantity * c.UnitSalePrice)) ?? 0m;
                cs.buyprice = await query.SumAsync(c => (decimal?)(c.Quantity * c.BuyPrice)) ?? 0m;
                // Adds the margin divided by the global rate to the quantity, rounded to 3 places.
                // For example, with inv 10, netPrice 1200, buyprice 1000 and a rate of 50: 10 +
                // 200/50 = 14.000.
                cs.oldinv = cs.inv + (decimal)Math.Round((decimal)(cs.netPrice - cs.buyprice) / (decimal)GlobalSetting.DefaultInvoiceProfitRate, 3, MidpointRounding.AwayFromZero);
                cs.invbackupamount = cs.inv;
                // A zero buyprice is replaced by 1 to avoid dividing by zero. Sums of 1200 and
                // 1000 give 20.00, while netPrice 500 with buyprice 0 gives 50000.00.
                cs.profitrate = Math.Round((decimal)((cs.netPrice - cs.buyprice) / (cs.buyprice == 0 ? 1 : cs.buyprice)) * 100, 2, MidpointRounding.AwayFromZero);
                // Subtracts the summed sale value from the derived oldinv.
                cs.Remainforsale = cs.oldinv - cs.netPrice;
            }

            lstData.Add(cs.inv.ToString());
            lstDataQty.Add(cs.inv);
            return cs;
        }
    }
}
