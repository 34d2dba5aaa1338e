/*
 * Reads locations and counts hardware and assets under a location tree. Descendants are found
 * through LocationParentPath, where a location lies under ID n when its path contains "/n/", while
 * first-level queries use ParentLocationID. The paging and lookup methods catch any exception, log
 * it with Operation.AddSystemBug and return null or 0, so callers must treat null as a failure.
 * The tree and count methods let exceptions pass to the caller. GetChiledLocationId and
 * GetChiledLocationType return queries that have not run yet on a context the caller owns, to be
 * combined into larger queries before that context is disposed.
 */
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Model
{
    public static class LocationModel
    {
        public static async Task<List<LocationViewModel>> GetLocation(int pageNumber, int PageSize)
        {
            try
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities())
                {
                    // Paging is zero-based: pageNumber 2 with PageSize 20 skips 40 rows and
                    // returns rows 41 to 60 in LocationID order. The OrderBy before Skip keeps the
                    // pages stable and is needed for Entity Framework to accept Skip.
                    return await Context.Locations.OrderBy(location => location.LocationID).Select(ViewModelExtensions.LocationViewModelMap).Skip(pageNumber * PageSize).Take(PageSize).ToListAsync();
                }
            }
            catch (Exception ex)
            {
                // The failure is logged under "LocationModel." plus the reflected method name, and
                // null is returned instead of rethrowing.
                Operation.AddSystemBug(ex, "LocationModel." + System.Reflection.MethodBase.GetCurrentMethod().Name, "AssetInspector.Logic", "System");
                return null;
            }
        }

        public static async Task<List<LocationViewModel>> GetLocationsByParentLocationId(int? parentLocationId)
        {
            try
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities())
                {
                    // A null parentLocationId selects top-level locations, those whose
                    // ParentLocationID is null. Otherwise only direct children of that ID are
                    // returned.
                    return await Context.Locations.Where(locatione => !parentLocationId.HasValue ? locatione.ParentLocationID == null : locatione.ParentLocationID == parentLocationId.Value)
                        .Select(ViewModelExtensions.LocationViewModelMap).ToListAsync();
                }
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LocationModel." + System.Reflection.MethodBase.GetCurrentMethod().Name, "AssetInspector.Logic", "System");
                return null;
            }
        }

        public static async Task<Location> GetLocationById(int locationId)
        {
            try
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities())
                {
                    // Returns the entity rather than a view model. The result is null both when no
                    // row matches and when the query fails.
                    return await Context.Locations.FirstOrDefaultAsync(x => x.LocationID == locationId);
                }
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LocationModel." + System.Reflection.MethodBase.GetCurrentMethod().Name, "AssetInspector.Logic", "System");
                return null;
            }
        }

        public static async Task<int> GetAllLocationCount()
        {
            try
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities())
                {
                    return await Context.Locations.CountAsync();
                }
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "LocationModel." + System.Reflection.MethodBase.GetCurrentMethod().Name, "AssetInspector.Logic", "System");
                // A failure returns 0, which the caller cannot tell apart from an empty table.
                return 0;
            }
        }
        /// <summary>
        /// Returns the IDs of descendants at every depth, excluding _locationID itself.
        /// GetLocationChildIDList below is its synchronous twin.
        /// </summary>
        public static async Task<List<int>> GetLocationChildIDListAsync(int _locationID)
        {
            using (AssetInspectorEntities Context = new AssetInspectorEntities())
            {
                return await Context.Locations.Where(e => e.LocationParentPath.Contains("/" + _locationID + "/")).Select(e => e.LocationID).ToListAsync();
            }
        }
        public static List<int> GetLocationChildIDList(int _locationID)
        {
            using (AssetInspectorEntities db = new AssetInspectorEntities())
            {
                return db.Locations.Where(e => e.LocationParentPath.Contains("/" + _locationID + "/")).Select(e => e.LocationID).ToList();
            }
        }

        /// <summary>
        /// Uses the same path match as the ID lists but returns whole Location entities.
        /// </summary>
        public static async Task<List<Location>> GetLocationChildList(int _locationID)
        {
            using (AssetInspectorEntities Context = new AssetInspectorEntities())
            {
                return await Context.Locations.Where(e => e.LocationParentPath.Contains("/" + _locationID + "/")).ToListAsync();
            }
        }

        /// <summary>
        /// Counts hardware in the location and in all its descendants. The descendant IDs are
        /// loaded on a separate context before the count runs on this one. Example: location 4 with
        /// descendants 9 and 12 counts hardware located in 4, 9 and 12.
        /// </summary>
        public static async Task<int> GetHardwareCount(int LocationID)
        {
            using (AssetInspectorEntities Context = new AssetInspectorEntities())
            {
                var _SublingLocationIDList = await GetLocationChildIDListAsync(LocationID);
                _SublingLocationIDList.Add(LocationID);
                return await Context.Hardwares.Where(e => _SublingLocationIDList.Contains(e.LocationID)).CountAsync();
            }
        }

        public static async Task<int> GetAssetCount(int LocationID)
        {
            using (AssetInspectorEntities Context = new AssetInspectorEntities())
            {
                var _SublingLocationIDList = await GetLocationChildIDListAsync(LocationID);
                _SublingLocationIDList.Add(LocationID);
                // Assets flagged IsRemoved are left out; the hardware count above has no such
                // filter.
                return await Context.Assets.Where(e => _SublingLocationIDList.Contains(e.LocationID) && !e.IsRemoved).CountAsync();
            }
        }
        /// <summary>
        /// Checks direct children only, through ParentLocationID, and only among the locations that
        /// AuthorizationModel lists for the user.
        /// </summary>
        public static async Task<bool> IsUserLoactionHasChildern(int LocationID,int UserID)
        {
            return (await AssetInspector.Logic.Models.AuthorizationModel.GetUserLocationList(
                e => e.ParentLocationID == LocationID,UserID)).Any();
        }

        /// <summary>
        /// Returns a query that has not run yet, on the caller's context. A non-zero LocationID
        /// yields that location plus every location whose path contains it, and 0 yields all
        /// location IDs.
        /// </summary>
        public static IQueryable<int> GetChiledLocationId(int LocationID, AssetInspectorEntities Context)
        {
            if (LocationID != 0)
            {

                string LocationParentPath = "/" + LocationID + "/";
                return Context.Locations.Where(e => LocationID == e.LocationID || e.LocationParentPath.Contains(LocationParentPath)).Select(e => e.LocationID);
            }
            else
            {
                return Context.Locations.Select(e => e.LocationID);
            }

        }
        /// <summary>
        /// Matches by type ID or by "-id-" inside LocationCode and returns type IDs. The 0 case
        /// returns the type IDs of every location.
        /// </summary>
        public static IQueryable<int> GetChiledLocationType(int TypeID, AssetInspectorEntities Context)
        {
            if (TypeID != 0)
            {

                // Example: TypeID 5 gives the pattern "-5-", so a location matches when its type
                // is 5 or its LocationCode contains "-5-". The query returns one type ID per
                // matching location, so duplicates are not removed.
                string LocationTypePath =  "-" + TypeID + "-";

                return Context.Locations.Where(e => TypeID == e.LocationTypeID || e.LocationCode.Contains(LocationTypePath))
                    .Select(e => e.LocationTypeID.Value);
            }
            else
            {
                return Context.Locations.Select(e => e.LocationTypeID.Value);
            }

        }

        /// <summary>
        /// Counts only direct children through ParentLocationID, unlike the path-based descendant
        /// methods above.
        /// </summary>
        public static async Task<int> GetFirstLevelChildernCount(int locationId)
        {
            using (AssetInspectorEntities Context = new AssetInspectorEntities())
            {
                return
                    await Context.Locations.CountAsync(e => e.ParentLocationID == locationId);
            }
        }
    }
}
