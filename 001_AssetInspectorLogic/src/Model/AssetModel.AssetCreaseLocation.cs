/*
 * Counts live assets per second-level location, meaning locations whose parent has no parent of
 * its own. The method first loads those locations with a zero count, then groups every asset that
 * is not removed and not in a destroyed state by its location. It attaches each location's
 * matching group before filtering and sorting the list.
 */
using AssetInspector.DB;
using AssetInspector.Logic;
using AssetInspector.Logic.ViewModel;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Model
{

    public class tempAssetcodeclass
    {
        public int ClassID { get; set; }
        public int MaxAssetCode { get; set; }
    }

    public static partial class AssetModel
    {
        public async static Task<List<LocationQuantity>> GetAssetCreaseLocation(DateTime time)
        {
            List<int> DestroyedStateList = SystemKeys.DestroyAssetStateList;
            using (AssetInspectorEntities dataModel = new AssetInspectorEntities())
            {
                // CommandTimeout is in seconds, allowing two minutes for the grouping query.
                dataModel.Database.CommandTimeout = 120;
                // The context is only read and never saved, so change detection and validation are
                // switched off.
                dataModel.Configuration.AutoDetectChangesEnabled = false;
                dataModel.Configuration.ValidateOnSaveEnabled = false;

                // Not executed here; it is composed into the next query as a subquery, so the
                // database sees one statement.
                IQueryable<Location> TopLevelLocationIDList = dataModel.Locations.Where(e => e.ParentLocationID == null);
                List<LocationQuantity> locationList = await dataModel.Locations.Where(e => e.ParentLocationID != null && TopLevelLocationIDList.Any(x => (int?)x.LocationID == e.ParentLocationID)).Select(e => new LocationQuantity() { AssetCount = 0, LocationId = e.LocationID, LocationName = e.LocationName, LocationParentPath = e.LocationParentPath }).ToListAsync();
                // Assets at deeper levels are grouped too, but they match no entry in
                // locationList, so they drop out. Every row in a group shares one location, so
                // FirstOrDefault yields that location's parent and path.
                var assets = await dataModel.Assets
                        .Where(x => x.Location.ParentLocationID != null && x.IsRemoved == false && !DestroyedStateList.Contains(x.AssetStateID)).Include("AssetPrice").Include("Location")
                        .GroupBy(x => x.LocationID, (key, group) => new
                        {
                            LocationID = key,
                            AssetCount = group.Count(),
                            ParentLocationID = group.FirstOrDefault().Location.ParentLocationID,
                            LocationParentPath = group.FirstOrDefault().Location.LocationParentPath,
                            ClassList = group.Select(x => x.AssetClassID).Distinct(),
                            AssetPrice = group.Sum(x => x.AssetPrice.CurrentPrice),
                        }).ToListAsync();

                // Grouping makes location IDs unique, so each item gets at most one group, held as
                // a deferred filter over the list.
                Parallel.ForEach(locationList, item => item.AssetList = assets.Where(e => e.LocationID == item.LocationId));
                // Keeps locations with a count above zero, largest first.
                return locationList.Where(e => e.AssetCount > 0).OrderByDescending(e => e.AssetCount).ToList();
            }
        }
    }
}
