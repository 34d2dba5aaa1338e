/*
 * Builds asset statistics from the AssetInspectorEntities database context for reporting.
 * GetLocationQuantities counts the non-removed assets at each second-level location and how many
 * distinct asset classes they hold. GetSalesReport lists top-level assets and marks those whose
 * latest sale falls in a date window. Both open their own short-lived context with a 120-second
 * command timeout and change tracking off, await their queries, then shape the rows in memory with
 * Parallel.ForEach. ListBottomRepack reorders a list by whether items have a parent location, and
 * parentLocationAssetTotals adds each location's count to the ancestors named in its path.
 */
using Newtonsoft.Json;
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Models
{

    /// <summary>
    /// Model responsible for asset statistics logic
    /// </summary>
	public static partial class AssetStatisticsModel
	{
        #region Create Location Quantities

        /// <summary>
        /// Counts only assets whose LocationID is the location itself, so assets at deeper
        /// locations are not added to their second-level ancestor here. Locations with no assets
        /// are dropped, and the rest come back largest count first.
        /// </summary>
        public static async Task<List<LocationQuantity>> GetLocationQuantities()
		{
			using (var data = new AssetInspectorEntities())
			{
                // Nothing is saved, so turning off change detection and validation only saves
                // work; the longer timeout covers the grouped query below.
                data.Database.CommandTimeout = 120;
                data.Configuration.AutoDetectChangesEnabled = false;
                data.Configuration.ValidateOnSaveEnabled = false;

                // This is never run on its own; it stays a query and is composed into the next one
                // as a subquery.
                var TopLevelLocationIDList = data.Locations.Where(e => !e.ParentLocationID.HasValue);
                // Selects the second level of the tree: locations whose parent has no parent
                // itself. AssetCount starts at 0 and is filled in memory below.
                var LocationList = await data.Locations.Where(e => e.ParentLocationID.HasValue && TopLevelLocationIDList.Any(x => x.LocationID == e.ParentLocationID)).Select(e => new LocationQuantity { AssetCount = 0, LocationId = e.LocationID, LocationName = e.LocationName, LocationParentPath = e.LocationParentPath, LocationCode = e.LocationCode }).ToListAsync();
                // One row per location that has a parent, with its non-removed asset count and the
                // distinct class IDs found there. ParentLocationID and LocationParentPath come
                // from the group's first asset, and all assets in a group share one location.
                var AssetList = await data.Assets.Where(e => e.Location.ParentLocationID.HasValue && !e.IsRemoved).Include("Location").GroupBy(x => x.LocationID, (key, group) => new
                {
                    LocationID = key,
                    AssetCount = group.Count(),
                    ParentLocationID = group.FirstOrDefault().Location.ParentLocationID,
                    LocationParentPath = group.FirstOrDefault().Location.LocationParentPath,
                    ClassList = group.Select(x => x.AssetClassID).Distinct()
                }).ToListAsync();

				// Each iteration writes only its own LocationQuantity and only reads AssetList, so
				// no lock is needed.
				Parallel.ForEach(LocationList, instance =>
                {
					// When no group matches, FirstOrDefault on the int count gives 0 and the
					// location is filtered out later. For example, a location holding 4 assets in
					// classes 7, 7, 9 and 9 gets AssetCount 4 and ClassCount 2.
					instance.AssetCount = AssetList.Where(x => x.LocationID == instance.LocationId).Select(x => x.AssetCount).FirstOrDefault();
                    if (instance.AssetCount > 0)
                    {
                        // The count check above means a matching group exists, so ClassList is not
                        // null here.
                        instance.ClassCount = AssetList.Where(x => x.LocationID == instance.LocationId).Select(x => x.ClassList).FirstOrDefault().Distinct().Count();
                    }
                });

                return LocationList.Where(e => e.AssetCount > 0).OrderByDescending(e => e.AssetCount).ToList();
			}
        }

        /// <summary>
        /// Returns one row per top-level asset that has a detail record and is not in the
        /// PriorYears state. Rows whose latest sale falls in the window carry the sale time in
        /// Sold, and all other rows have Sold null.
        /// </summary>
        public static async Task<List<SalesReportViewModel>> GetSalesReport(DateTime startDate, DateTime endDate)
        {
            using (var data = new AssetInspectorEntities())
            {
                data.Database.CommandTimeout = 120;
                data.Configuration.AutoDetectChangesEnabled = false;
                data.Configuration.ValidateOnSaveEnabled = false;
                var dependentClasses = await data.Relationships.Select(e => e.AssetClassID).ToListAsync();

                // AffTransactionDate is the latest non-deleted fee transaction whose fee type is
                // named "Sale", and it is null when there is none. NetRefurbishments sums the net
                // selling price of child assets whose class is in the category with ID 2.
                var soldAssets = await data.Assets.Where(e => e.AssetParentID == null && e.AssetDetailID != null && e.InItemsLookup.ItemState != StateType.PriorYears)
                        .Select(e => new
                        {
                            e.AssetDetail.AssetDetailID,
                            AssetClassName = e.AssetsClassfication.ClassName,
                            AssetClassID = e.AssetsClassfication.ClassID,
                            e.AssetDetail.Manufacturer.ManufacturerName,
                            e.AssetDetail.Model,
                            e.AssetDetail.AssetSerialNo,
                            Color = (e.AssetDetail.Color.ColorDescription == null ? " " : e.AssetDetail.Color.ColorDescription),
                            BrandList = e.AssetDetail.AssetDetailBrands.Select(x => x.Brand.BrandTitle),
                            LabelList = e.AssetDetail.AssetLabels.Select(x => x.Label.LabelName),
                            e.AssetDetail.CustomRefNo,
                            SellingPrice = e.SellingPrice == null ? null : e.SellingPrice,
                            NetSellingPrice = (e.SellingPrice == null ? null : e.ExclusiveSellingPrice),
                            NetRefurbishments = e.ChildAssets.Where(c => c.AssetDetail.AssetClass.Categories.Any(cat => cat.CategoryID == 2)).Sum(x => x.ExclusiveSellingPrice),
                            CostPrice = e.CostPrice,
                            NetCostPrice = (e.CostPrice == null ? null : e.ExclusiveCostPrice),
                            e.StatusType.StatusTitle,
                            AffTransactionDate = e.AssetFeeTransactions.Where(x => x.AffDelete == false && x.FeeType.EnFeeTypeName == "Sale").Max(x => x.AffTransactionDate),
                            ClassificationsList = e.AssetsClassfication.AssetClassClassifications.Select(x => x.Classification.ClassificationTitle),
                            e.Location.LocationName,
                            e.Location.LocationParentPath,
                            AssetSaleType = e.AssetDetail != null ? e.AssetDetail.SaleType : (StockSaleType?)null
                        }).ToListAsync();

                // List<T> is not thread-safe, so every add from the parallel loops below goes
                // through a lock on this list.
                var listSoldAssets = new List<SalesReportViewModel>();

                Parallel.ForEach(soldAssets, instance =>
                {
                    // Only the day part of the sale time is compared. With both bounds at
                    // midnight, both ends include the whole day, so a sale at 15:30 on endDate's
                    // day passes. If startDate has a time part, sales on startDate's own day are
                    // left out.
                    if (instance.AffTransactionDate != null && instance.AffTransactionDate.Value.Date >= startDate && instance.AffTransactionDate.Value.Date <= endDate)
                    {
                        var soldAsset = new SalesReportViewModel
                        {
                            AssetDetailId = instance.AssetDetailID,
                            Class = instance.AssetClassName,
                            AssetClassID = instance.AssetClassID,
                            Classification = string.Join("<br />", instance.ClassificationsList),
                            Manufacturer = instance.ManufacturerName,
                            Description = instance.Model,
                            SerialNo = instance.AssetSerialNo,
                            Colour = instance.Color,
                            Brand = string.Join("<br />", instance.BrandList.ToList().ToArray()),
                            Labels = string.Join("<br />", instance.LabelList.ToList().ToArray()),
                            AssetTag = instance.CustomRefNo,
                            SP = instance.SellingPrice ?? 0,
                            Type = instance.StatusTitle,
                            Sold = instance.AffTransactionDate.Value.ToString(),
                            NetRefurbs = instance.NetRefurbishments,
                            NetSP = instance.NetSellingPrice ?? 0,
                            Source = instance.LocationName,
                            LocationParentPath = instance.LocationParentPath,
                            AssetSaleType = instance.AssetSaleType
                        };
                        lock (listSoldAssets)
                        {
                            listSoldAssets.Add(soldAsset);
                        }
                    }
                });

                // Runs only after the first loop has finished, because Parallel.ForEach returns
                // when all iterations are done. Every asset not already listed is added as unsold.
                // The check and the add share one lock, so two threads cannot both add the same
                // AssetDetailID.
                Parallel.ForEach(soldAssets, instance =>
                {
                    lock (listSoldAssets)
                    {
                        if (!listSoldAssets.Any(e => e.AssetDetailId == instance.AssetDetailID))
                        {
                            listSoldAssets.Add(new SalesReportViewModel
                            {
                                AssetDetailId = instance.AssetDetailID,
                                Class = instance.AssetClassName,
                                AssetClassID=instance.AssetClassID,
                                Classification = string.Join("<br />", instance.ClassificationsList),
                                Manufacturer = instance.ManufacturerName,
                                Description = instance.Model,
                                SerialNo = instance.AssetSerialNo,
                                Colour = instance.Color,
                                Brand = string.Join("<br />", instance.BrandList.ToList().ToArray()),
                                Labels = string.Join("<br />", instance.LabelList.ToList().ToArray()),
                                AssetTag = instance.CustomRefNo,
                                SP = instance.SellingPrice ?? 0,
                                Type = instance.StatusTitle,
                                Sold = null,
                                NetRefurbs = instance.NetRefurbishments,
                                NetSP = instance.NetSellingPrice ?? 0,
                                Source = instance.LocationName,
                                LocationParentPath = instance.LocationParentPath,
                                AssetSaleType = instance.AssetSaleType
                            });
                        }
                    }
                });
                // Parallel adds leave the list in no fixed order, so it is sorted here. Sold holds
                // the sale time as text, and rows with a null Sold compare lowest, so they come
                // after all rows with a sale.
                return listSoldAssets.OrderByDescending(x => x.Sold).ThenBy(x => x.Class).ThenBy(x => x.Manufacturer).ThenBy(x => x.Description).ToList();
            }
        }

        #endregion

        /// <summary>
        /// This function will iterate through a list and move all items which have a ParentLocationID set to the
        /// bottom of the list
        /// </summary>
        /// <param name="myList">The list</param>
        public static void ListBottomRepack<T>(List<T> myList)
        {
            // count marks the end of the part still to be checked, so moved items land past it and
            // are not checked again.
            var count = myList.Count;
            for (var i = 0; i < count; i++)
            {
                // The property is read by reflection, so T must expose a public ParentLocationID
                // property. If it does not, GetProperty returns null and this line throws.
                if (myList[i].GetType().GetProperty("ParentLocationID").GetValue(myList[i], null) != null)
                {
                    // Appending before removing keeps the item in the list. Stepping i back
                    // re-examines the element that shifted into slot i. Example: [A(null), B(1),
                    // C(null)] becomes [A, C, B], and both groups keep their relative order.
                    myList.Add(myList[i]);
                    myList.RemoveAt(i);
                    i--;
                    count--;
                }
            }
        }

        /// <summary>
        /// This function will iterate through a list and create relationships between children and parent locations, 
        /// also summing up the total number of assets per Location/Parent Location
        /// </summary>
        /// <param name="myList">The list containing the Locations to map</param>
        public static List<LocationQuantity> parentLocationAssetTotals(List<LocationQuantity> myList)
        {
            // The list is changed in place and also returned, so callers holding the original
            // reference see the summed counts. Each location passes on its own count, as it was
            // before any child was added, so the list order does not matter.
            var ownCounts = myList.Select(x => x.AssetCount).ToList();
            for (var i = 0; i < myList.Count; i++)
            {
                // if there is a parent location, find the parent
                if (myList[i].ParentLocationId > 0)
                {
                    // A location with a parent but no path adds nothing to any ancestor.
                    if (myList[i].LocationParentPath != null)
                    {
                        // Each path segment must be a numeric location ID, because Convert.ToInt32
                        // throws on any other text. Example: a location with 3 assets of its own
                        // and path "/1/5" adds 3 to locations 1 and 5. Ancestors that are not in
                        // the list are skipped.
                        var parentLocationPath = myList[i].LocationParentPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (var currentPath in parentLocationPath)
                        {
                            var parent = myList.FirstOrDefault(x => x.LocationId == Convert.ToInt32(currentPath));

                            if (parent != null)
                            {
                                parent.AssetCount += ownCounts[i];
                            }

                        }

                    }
                }
            }
            return myList;
        }

    }
}
