/*
 * Builds a per-branch sales report for a date range, broken down by top-level asset class. It
 * loads every location whose LocationTypeID is 25 as a report row and gives each row its own copy
 * of the root classes. Then, for each row and class, it queries the non-deleted sale forms whose
 * location is in the list that LocationModel.GetChiledLocationId returns for that row. Each class
 * gets a price total taken from whole forms and a weight total taken from matching lines only. All
 * queries share one context, which is disposed on return.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.ViewModel;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel
    {
        public static async Task<List<SalesReportViewModel>> GetSalesStatisticsAsync(DateTime startDate, DateTime endDate)
        {
            // تاریخ‌ها را کامل کن تا بازه صحیح شود
            startDate = startDate.Date;
            // The range runs from midnight of the start day to 23:59:00 of the end day, so an end
            // of noon on a given day becomes 23:59:00 that same day.
            endDate = endDate.Date.AddHours(23).AddMinutes(59); // پایان روز

            using (var context = new AssetInspectorEntities())
            {
                // Increase command timeout to avoid timeout on heavy reports
                (context as System.Data.Entity.DbContext).Database.CommandTimeout = 120;

                // Disable change tracking for read-only reporting queries
                (context as System.Data.Entity.DbContext).Configuration.AutoDetectChangesEnabled = false;
                (context as System.Data.Entity.DbContext).Configuration.ValidateOnSaveEnabled = false;

                var result = await context.Locations
                    .Where(e => e.LocationTypeID == 25)
                    .Select(e => new SalesReportViewModel
                    {
                        BranchID = e.LocationID,
                        BranchName = e.LocationName,
                        BranchCode = e.LocationCode,
                        LocationParentPath = e.LocationParentPath
                    })
                    .ToListAsync();

                // Root classes are those without a parent ID, and unlike the location query this
                // one runs synchronously.
                var topClassList = context.AssetsClassfications
                    .Where(e => !e.ParentClassID.HasValue)
                    .Select(e => new SalesItemViewModel { ID = e.ClassID, TotalPrice = 0, Title = e.ClassName, })
                    .ToList();

                // Each branch gets fresh SalesItemViewModel objects. If the topClassList instances
                // were shared, every branch would overwrite the same totals.
                result.ForEach(e => e.SalesItem = topClassList
                    .Select(s => new SalesItemViewModel { ID = s.ID, TotalPrice = 0, Title = s.Title, })
                    .ToList());
                foreach (var item in result)
                {
                    var LocationList = LocationModel.GetChiledLocationId(item.BranchID, context);
                    // Each category counts the sale forms that hold a line of its class or of a
                    // class under it, and the weight of those lines.
                    foreach (var salesItem in item.SalesItem)
                    {
                        // A sale line matches when its asset's class is this root or its class
                        // path contains "/ID/", so root 7 matches "/7/" but not "/17/". Checking
                        // Any first lets an empty match set the total to 0 without summing
                        // anything.
                        var checkRecord = context.AssetFormSales.Any(e => !e.AssetForm.IsDeleted && LocationList.Contains(e.LocationID) && e.CreateDate >= startDate && e.CreateDate <= endDate && e.AssetFormSaleItems.Any(i => i.Asset.AssetClassID == salesItem.ID || i.Asset.AssetsClassfication.ParentClassPath.Contains("/" + salesItem.ID + "/")));
                        if (!checkRecord)
                        {
                            salesItem.TotalPrice = 0;
                        }
                        else
                        {
                            // The NetPrice of the whole form is added, so a form with lines under
                            // two roots counts in full toward both of them.
                            salesItem.TotalPrice = context.AssetFormSales.Where(e => !e.AssetForm.IsDeleted && LocationList.Contains(e.LocationID) && e.CreateDate >= startDate && e.CreateDate <= endDate && e.AssetFormSaleItems.Any(i => i.Asset.AssetClassID == salesItem.ID || i.Asset.AssetsClassfication.ParentClassPath.Contains("/" + salesItem.ID + "/"))).Sum(e => e.NetPrice);
                        }
                        var checkRecordW = context.AssetFormSales.Where(e => !e.AssetForm.IsDeleted && LocationList.Contains(e.LocationID) && e.CreateDate >= startDate && e.CreateDate <= endDate).SelectMany(e => e.AssetFormSaleItems).Any(i => i.Asset.AssetClassID == salesItem.ID || i.Asset.AssetsClassfication.ParentClassPath.Contains("/" + salesItem.ID + "/"));
                        if (!checkRecordW)
                        {
                            salesItem.TotalWeight = 0;
                        }
                        else
                        {
                            // Unlike the price, only the SaleWeight of the matching lines is
                            // summed.
                            salesItem.TotalWeight = context.AssetFormSales.Where(e => !e.AssetForm.IsDeleted && LocationList.Contains(e.LocationID) && e.CreateDate >= startDate && e.CreateDate <= endDate).SelectMany(e => e.AssetFormSaleItems).Where(i => i.Asset.AssetClassID == salesItem.ID || i.Asset.AssetsClassfication.ParentClassPath.Contains("/" + salesItem.ID + "/")).Sum(e => e.SaleWeight);
                        }

                    }
                }

                return result;
            }
        }
    }
}
