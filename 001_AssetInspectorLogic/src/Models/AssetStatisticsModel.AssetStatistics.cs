/*
 * Gathers asset statistics for one optional location subtree and one optional period: the count,
 * average extra unit cost and total weight of assets that are neither removed nor in a destroyed
 * state, the five asset classes holding most of them, the branch list and the root location's
 * name. All queries run on one database context opened inside the method. Any exception is logged
 * and turned into a null result.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using AssetInspector.DB;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.ViewModel.Asset;
using AssetInspector.Resuorces;

namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel
    {
        /// <summary>
        /// value is a location id that narrows every asset query to its child ids; tab picks the
        /// period start, 1 for month, 2 for week, other non-zero values for today.
        /// </summary>
        public static async Task<AssetStatisticsViewModel> GetAssetStatistics(int? value, int? tab)
        {
            try
            {
                var DestroyedStateList = SystemKeys.DestroyAssetStateList;
                var result = new AssetStatisticsViewModel();
                DateTime filterDate;
                DateTime dateBMonth = DateTime.Now;
                // Stepping back Day - 1 days lands on the first of the month, e.g. the 17th minus
                // 16 days gives the 1st.
                dateBMonth = dateBMonth.AddDays(-(dateBMonth.Day - 1));
                // Taking the date drops the time of day and leaves midnight.
                dateBMonth = dateBMonth.Date;
                DateTime dateBWeek = DateTime.Now;
                // DayOfWeek counts Sunday as 0, so the week starts on Sunday; on a Wednesday (3)
                // this steps back three days.
                dateBWeek = dateBWeek.AddDays(-(int)dateBWeek.DayOfWeek);
                dateBWeek = dateBWeek.Date;
                DateTime dateBDay = DateTime.Now.Date;
       
                // An empty default lets the queries build when value is null; the !value.HasValue
                // test then skips the location check.
                IQueryable<int> LocationList = Enumerable.Empty<int>().AsQueryable();
                filterDate = dateBDay;
                // A null tab also passes this test and falls to dateBDay, but the totals below
                // take the unfiltered branch for null.
                if (tab != 0)
                {
                    filterDate = tab == 1 ? dateBMonth : tab == 2 ? dateBWeek : dateBDay;
                }

                DateTime dateMin;
                DateTime dateMax;
                using (var dbContext = new AssetInspectorEntities())
                {
                    if (value.HasValue)
                    {
                        LocationList = LocationModel.GetChiledLocationId(value.Value, dbContext);

                    }

                    if (tab == 0 || !tab.HasValue)
                    {
                        // AverageAsync and SumAsync yield null when no row matches, so ?? 0 gives
                        // zero before rounding.
                        result.AssetCount = await dbContext.Assets.Where(e => (((!value.HasValue || LocationList.Contains(e.LocationID)) && (!DestroyedStateList.Contains(e.AssetStateID) && !e.IsRemoved)))).CountAsync();
                        result.AssetAvgCost = Math.Round(await dbContext.Assets.Where(e => (((!value.HasValue || LocationList.Contains(e.LocationID)) && (!DestroyedStateList.Contains(e.AssetStateID) && !e.IsRemoved)))).AverageAsync(e => e.AssetPrice.ExtraUnitCost) ?? 0, 2);
                        // Weight is rounded to a whole number here but to two decimals in the
                        // dated branch.
                        result.AssetWeight = Math.Round(await dbContext.Assets.Where(e => (((!value.HasValue || LocationList.Contains(e.LocationID)) && (!DestroyedStateList.Contains(e.AssetStateID) && !e.IsRemoved)))).SumAsync(e => e.Weight) ?? 0);
                    }
                    else
                    {
                        result.AssetCount = await dbContext.Assets.Where(e => (((!value.HasValue || LocationList.Contains(e.LocationID)) && ((!DestroyedStateList.Contains(e.AssetStateID) && !e.IsRemoved) && e.RegisterDate >= filterDate && e.RegisterDate <= DateTime.Now)))).CountAsync();
                        result.AssetAvgCost = Math.Round(await dbContext.Assets.Where(e => (((!value.HasValue || LocationList.Contains(e.LocationID)) && ((!DestroyedStateList.Contains(e.AssetStateID) && !e.IsRemoved) && e.RegisterDate >= filterDate && e.RegisterDate <= DateTime.Now)))).AverageAsync(e => e.AssetPrice.ExtraUnitCost) ?? 0, 2);
                        result.AssetWeight = Math.Round(await dbContext.Assets.Where(e => (((!value.HasValue || LocationList.Contains(e.LocationID)) && ((!DestroyedStateList.Contains(e.AssetStateID) && !e.IsRemoved) && e.RegisterDate >= filterDate && e.RegisterDate <= DateTime.Now)))).SumAsync(e => e.Weight) ?? 0, 2);
                    }
                    // Type 25 locations become anonymous id and name pairs.
                    result.Branchs = dbContext.Locations.Where(e => e.LocationTypeID == 25).Select(k => new { LocationID = k.LocationID, LocationName = k.LocationName }).ToList();
                
                    // With no period chosen, the class ranking spans the last twenty years up to
                    // now.
                    dateMin = DateTime.Now;
                    dateMin = dateMin.AddYears(-20);
                    dateMin = dateMin.Date;
                    dateMax = DateTime.Now;
                    if (tab.HasValue && tab != 0)
                    {
                        dateMin = tab == 1 ? dateBMonth : tab == 2 ? dateBWeek : dateBDay;

                    }


                    // assets in time

                    var CommonPullResult = await dbContext.Assets.Where(e => ((!value.HasValue || LocationList.Contains(e.LocationID)) && (!DestroyedStateList.Contains(e.AssetStateID) && !e.IsRemoved && e.RegisterDate >= dateMin && e.RegisterDate <= dateMax))).GroupBy(e => e.AssetClassID, (key, group) => new
                    {
                        AssetCount = group.Count(),
                        ClassID = key,
                        ClassName = group.Where(x => x.AssetClassID == key).Select(e => e.AssetsClassfication.ClassName).FirstOrDefault()
                    }).OrderByDescending(e => e.AssetCount).Take(5).ToListAsync();

                    // ItemsValue and ItemsName are parallel arrays, largest count first, at most
                    // five entries each.
                    result.ItemsValue = CommonPullResult.Select(r => r.AssetCount).ToArray();
                    result.ItemsName = CommonPullResult.Select(r => r.ClassName).ToArray();
                    // Null when no type 1 location without a parent path exists.
                    result.RootName = dbContext.Locations.Where(e => e.LocationTypeID == 1 && e.LocationParentPath == null).Select(e => e.LocationName).FirstOrDefault();
                }
                return result;
            }
            catch (Exception ex)
            {
                 // Callers receive null on any failure and must check for it.
                 Operation.AddSystemBug(ex, "AssetStatisticsModel.GetAssetStatistics", "AssetInspector..Mobile.Server", "System");


                return null;
            }
        }
    }
}
