/*
 * Builds the asset dashboard view model: totals, top-five breakdowns and percentage splits of
 * assets, either over all assets or only those whose LocationID is in the list
 * LocationModel.GetChiledLocationId returns for the given value. Every query runs on one context
 * and reuses the same filter, "no value, or location in the list". All results go into a single
 * AssetDashBoardViewModel. Any exception is logged through Operation.AddSystemBug, and the method
 * then returns null instead of a partial model.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Extensions;
using AssetInspector.Logic.Model;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Logic.ViewModel.Asset;
using AssetInspector.Resuorces.Lookup;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Resources;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel
    {
        public async static Task<AssetDashBoardViewModel> GetAssetsDashboard(int? value)
        {
            var resourceManager = new ResourceManager(typeof(ResAssetState));
            // Starts as an empty queryable so the filters can refer to it when value is null; in
            // that case the !value.HasValue branch lets every asset through.
            IQueryable<int> LocationList = Enumerable.Empty<int>().AsQueryable();
            var x = new AssetDashBoardViewModel();
            try
            {
                using (var DB_ = new AssetInspectorEntities())
                {
                    if (value.HasValue)
                        LocationList = LocationModel.GetChiledLocationId(value.Value, DB_);
                    List<int> distinctCls = new List<int>();
                    List<int> percents = new List<int>();
                    // Loads one LocationID per matching asset, duplicates included; they are
                    // deduplicated in memory when LocationsCount is set.
                    var distinctLocs = await DB_.Assets
                                                .Where(e => !value.HasValue || LocationList.Contains(e.LocationID))
                                                .Select(e => e.LocationID)
                                                .ToListAsync();
                    x.ClassificationCount = await DB_.Assets
                                                     .Where(e => !value.HasValue || LocationList.Contains(e.LocationID))
                                                               .Select(e => e.AssetClassID)
                                                               .Distinct()
                                                               .CountAsync();
                    x.AssetsCount = await DB_.Assets
                                                     .Where(e => !value.HasValue || LocationList.Contains(e.LocationID))
                                                               .Distinct()
                                                               .CountAsync();
                    x.LocationsCount = distinctLocs.Distinct().Count();
                    // Each group is one distinct NewEmployeeID, so counting the groups gives the
                    // number of distinct guardians holding matching assets.
                    x.GuardiansCount = DB_.Assets
                        .Where(e => (!value.HasValue || LocationList.Contains(e.LocationID))
                        && (e.AssetForm.NewEmployeeID.HasValue))
                        .GroupBy(e => e.AssetForm.NewEmployeeID, (key, group) => new { Count = group.Count() }).Count();
                    var guardian = DB_.Assets
                                    .Where(e => (!value.HasValue || LocationList.Contains(e.LocationID))
                                            && (e.AssetForm.NewEmployeeID.HasValue))
                                    .GroupBy(e => new { EmployeeID = e.AssetForm.NewEmployee.EmployeeID, EmployeeName = e.AssetForm.NewEmployee.EmployeeName })
                                    .Select(e => new { ID = e.Key.EmployeeID, Name = e.Key.EmployeeName, Count = e.Count() }).OrderByDescending(e => e.Count).ToList();

                    // ToList pulls every classification into memory before filtering. Only codes
                    // that split into exactly two parts are kept, so "A-B" stays while "AB" and
                    // "A-B-C" are dropped.
                    var _class = DB_
                        .AssetsClassfications.ToList()
                        .Where(e => (e.ClassCode.Contains("-") == true
                            && (e.ClassCode.Split('-').Count() == 2)
                            ))
                        .Select(e => new ClassificationQuantity() { AssetCount = 0, ClassId = e.ClassID, ClassName = e.ClassName, ClassPhoto = e.ClassImage })
                        .ToList();
                    // Runs one count query per kept classification. An asset counts if it has this
                    // class, or its class's ParentClassPath contains "/id/". For id 7, "/3/7/"
                    // matches and "/17/" does not.
                    foreach (var item in _class)
                    {
                        item.AssetCount = DB_
                            .Assets.Count(e => (!value.HasValue || LocationList.Contains(e.LocationID))
                            && (item.ClassId == e.AssetClassID ||
                                e.AssetsClassfication.ParentClassPath.Contains("/" + item.ClassId + "/")));
                    }

                    // Assets with AssetStateID 0 are left out. Groups are keyed by state id and
                    // name and sorted by count, largest first.
                    var state = DB_.Assets
                        .Where(e => (!value.HasValue || LocationList.Contains(e.LocationID))
                                && (e.AssetStateID != 0)
                        ).GroupBy(e =>
                        new { AssetStateID = e.AssetStateID, AssetState = e.LTAssetState.AssetState }
                    )
                        .Select(e => new { ID = e.Key.AssetStateID, Name = e.Key.AssetState, Count = e.Count() }).OrderByDescending(e => e.Count).ToList();
                    x.GuardianersCount = guardian.Count();
                    var retVal = state.Select(e => e.Count).ToList();
                    var sum = state.Select(e => e.Count).Sum();
                    foreach (var item in retVal)
                    {
                        // Integer division truncates, so the shares can total less than 100.
                        // Counts 3, 3 and 1 (sum 7) give 42, 42 and 14. With no states the loop
                        // never runs, and a non-empty list always has a sum of at least 1.
                        var Percent = item * 100 / sum;
                        percents.Add(Percent);
                    }
                    // Names are localized through the ResAssetState resource manager and keep the
                    // same order as StateValue.
                    x.StateName = state.Select(e => resourceManager.GetLocalizedString(e.Name)).ToArray();
                    x.StateValue = percents.ToArray();
                    // Names and values both come from the same count-sorted list, so index i in
                    // each array refers to the same guardian.
                    x.GuardiansValue = guardian.Take(5).Select(e => e.Count).ToArray();
                    x.GuardiansName = guardian.Take(5).Select(e => e.Name).ToArray();
                    // OrderByDescending is a stable sort, so tied classes appear in the same order
                    // in ClassValue and ClassName.
                    x.ClassValue = _class
                                    .OrderByDescending(e => e.AssetCount)
                                    .Take(5)
                                    .Select(e => e.AssetCount).ToArray();
                    x.ClassName = _class
                                    .OrderByDescending(e => e.AssetCount)
                                    .Take(5)
                                    .Select(e => e.ClassName).ToArray();
                    // Groups assets by location and takes the name from the group's first asset.
                    // The query only executes when top5Ar is materialized.
                    var distinct = DB_.Assets
                         .Where(e => (!value.HasValue || LocationList.Contains(e.LocationID)))
                         .GroupBy(e => e.LocationID,
                           (key, group) => new
                           {
                               LocID = key,
                               LocName = group.Where(s => s.LocationID == key).Select(s => s.Location.LocationName).FirstOrDefault(),
                               Count = group.Count()

                           });
                    var top5Ar = await distinct.OrderByDescending(e => e.Count).Take(5).ToListAsync();
                    var total = top5Ar.Sum(e => e.Count);
                    var retVal2 = top5Ar.Select(e => e.Count).ToList();
                    x.ItemsName = top5Ar.Select(e => e.LocName).ToArray();
                    foreach (var item in retVal2)
                    {
                        // Percentages are relative to the top five locations only, not to all
                        // assets. Top counts 50, 30 and 20 give 50, 30 and 20 even if other
                        // locations also hold assets.
                        var Percent = item * 100 / total;
                        distinctCls.Add(Percent);
                    }
                    // Branchs ignores the location filter and lists every location with
                    // LocationTypeID 25.
                    x.Branchs = DB_.Locations.Where(e => e.LocationTypeID == 25)
                        .Select(k => new
                        {
                            LocationID = k.LocationID,
                            LocationName = k.LocationName
                        }).ToList();
                    x.ItemsValue = distinctCls.ToArray();
                }
                return x;
            }
            catch (Exception ex)
            {
                // Logs the exception under this method's name, and the caller receives null.
                Operation.AddSystemBug(ex, "AssetStatisticsModel.GetAssetsDashboard", "AssetInspector.Mobile.Server", "System");
                return null;
            }
        }
    }
}
