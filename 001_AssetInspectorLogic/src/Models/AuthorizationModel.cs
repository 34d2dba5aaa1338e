/*
 * Resolves, per user, the privileges, service IDs for an action, process types, location IDs,
 * alarm subscriptions and location view models the user is granted. Each lookup first reads
 * SystemCache under the user ID text plus a SystemCacheVariables key, and falls back to an Entity
 * Framework query when that entry is absent. Only the location-ID, alarm, location and
 * favourite-location lookups write their query results back into SystemCache; the privilege,
 * service and process lookups return a fresh query result each time the entry is absent. The
 * location and favourite-location lists build on GetAuthrizeLocationList, and their predicate and
 * MaxItem overloads filter the full list in memory. Most methods log failures through
 * Operation.AddSystemBug and return an empty list or null instead of throwing.
 */
using AssetInspector.DB;
using AssetInspector.DB.Utility;
using AssetInspector.Logic.Utility;
using AssetInspector.Logic.ViewModel;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using ViewModelExtensions = AssetInspector.Logic.ViewModel.ViewModelExtensions;

namespace AssetInspector.Logic.Models
{
    public class AuthorizationModel
    {
        /// <summary>
        /// Returns the privileges of every group the user belongs to, with ServiceFunction and
        /// SystemService eagerly loaded. On a database error it logs and returns an empty list, so
        /// callers cannot tell a failure from having no privileges.
        /// </summary>
        public static List<GroupPrivilege> GetUserPrivilegeList(int UserID)
        {
            try
            {
                // The cache is read twice, once here and once below; this first read only decides
                // whether to query.
                if (SystemCache.GetData(UserID.ToString(), SystemCacheVariables.UserPrivilegeList) == null)
                {
                    using (var Context = new AssetInspectorEntities())
                    {
                        // Left as a query rather than materialized, so EF composes it as a
                        // subquery inside the next statement and only one round trip is made.
                        var UserRoleList = Context.UserRoles.Where(e => e.UserID == UserID).Select(e => e.GroupID);
                        return Context.GroupPrivileges.Include("ServiceFunction").Include("SystemService").Where(e => UserRoleList.Contains(e.GroupID)).ToList();
                    }
                }

                // The as cast yields null rather than throwing if the cached object is of another
                // type.
                var
                  _UserPrivilegeList = SystemCache.GetData(UserID.ToString(), SystemCacheVariables.UserPrivilegeList) as
                  List<GroupPrivilege>;
                return _UserPrivilegeList;
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "AuthorizationModel" + "." + MethodBase.GetCurrentMethod().Name, "AssetInspector.Logic", "System");
            }
            return new List<GroupPrivilege>();
        }
        /// <summary>
        /// Returns the ServiceID of each privilege whose ServiceFunctionID equals the numeric value
        /// of action and whose group has a role row for the user. No Distinct is applied, so a
        /// service granted through two of the user's groups appears twice.
        /// </summary>
        public static List<int> GetAuthrizeServiceList(int UserID, AuthorizeAction action)
        {
            try
            {
                if (SystemCache.GetData(UserID.ToString(), SystemCacheVariables.UserAccessServiceList) == null)
                {
                    using (var Context = new AssetInspectorEntities())
                    {
                        return Context.GroupPrivileges.Where(e => e.ServiceFunctionID == (int)action && e.UserGroup.UserRoles.Where(x => x.UserID == UserID).Count() > 0).Select(e => e.ServiceID).ToList();

                    }
                }

                var
                 _AccessServiceList = SystemCache.GetData(UserID.ToString(), SystemCacheVariables.UserAccessServiceList) as
                 List<int>;
                return _AccessServiceList;
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "AuthorizationModel" + "." + MethodBase.GetCurrentMethod().Name, "AssetInspector.Logic", "System");
            }
            return new List<int>();
        }
        /// <summary>
        /// Reads the user's ProcessTypeID rows directly; no group membership is involved.
        /// </summary>
        public static List<int> GetAuthrizeProcessList(int UserID)
        {
            try
            {
                if (SystemCache.GetData(UserID.ToString(), SystemCacheVariables.AccessUserProcessList) == null)
                {
                    using (var Context = new AssetInspectorEntities())
                    {
                        return Context.UserProcessTypes.Where(e => e.UserID == UserID).Select(e => e.ProcessTypeID).ToList();

                    }
                }

                var
                _AuthrizeProcessTypeList = SystemCache.GetData(UserID.ToString(), SystemCacheVariables.AccessUserProcessList) as
                List<int>;
                return _AuthrizeProcessTypeList;
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "AuthorizationModel" + "." + MethodBase.GetCurrentMethod().Name, "AssetInspector.Logic", "System");
            }
            return new List<int>();
        }

        /// <summary>
        /// Has no try/catch, so database errors reach the caller; GetUserLocationList and
        /// GetUserFavLocationList call it inside their own try blocks, where such errors are
        /// logged.
        /// </summary>
        public static List<int> GetAuthrizeLocationList(int UserID)
        {
            if (SystemCache.GetData(UserID.ToString(), SystemCacheVariables.AuthrizeLocationList) == null)
            {
                using (var Context = new AssetInspectorEntities())
                {
                    var AuthrizeLocationList = Context.UserAccessLocations.Where(e => e.UserID == UserID).Select(e => e.LocationID).ToList();
                    // Stored so that later calls, including the location-list builders below, skip
                    // this query.
                    SystemCache.AddData(UserID.ToString(), SystemCacheVariables.AuthrizeLocationList, AuthrizeLocationList);
                    return AuthrizeLocationList;
                }
            }

            var
            _AuthrizeLocationList = SystemCache.GetData(UserID.ToString(), SystemCacheVariables.AuthrizeLocationList) as
            List<int>;
            return _AuthrizeLocationList;
        }
        /// <summary>
        /// Follows the same pattern as GetAuthrizeLocationList: errors are not caught, and the
        /// projected alarm rows are cached under AuthrizeAlarmList.
        /// </summary>
        public static List<AuthrizedAlarmViewModel> GetAuthrizeAlarmList(int UserID)
        {
            if (SystemCache.GetData(UserID.ToString(), SystemCacheVariables.AuthrizeAlarmList) == null)
            {
                using (var Context = new AssetInspectorEntities())
                {
                    var AuthrizeAlarmList = Context.UserAlarms.Where(e => e.UserID == UserID).Select(e => new AuthrizedAlarmViewModel { AlarmTypeID = e.AlarmTypeID, AlarmNotificationTypeID = e.AlarmNotificationTypeID, UserAlarmID = e.UserAlarmID }).ToList();
                    SystemCache.AddData(UserID.ToString(), SystemCacheVariables.AuthrizeAlarmList, AuthrizeAlarmList);
                    return AuthrizeAlarmList;
                }
            }

            var _AuthrizeAlarmList = SystemCache.GetData(UserID.ToString(), SystemCacheVariables.AuthrizeAlarmList) as List<AuthrizedAlarmViewModel>;
            return _AuthrizeAlarmList;
        }

        /// <summary>
        /// Builds the user's location view models from non-deleted locations whose ID is in the
        /// authorized list. The result is cached under its own key, separate from the ID list, so
        /// each entry is filled and read independently.
        /// </summary>
        public static async Task<IEnumerable<LocationViewModel>> GetUserLocationList(int UserID)
        {
            try
            {

                var locationList = new List<LocationViewModel>();
                if (SystemCache.GetData(UserID.ToString(), SystemCacheVariables.UserLocationList) == null)

                {
                    var AuthrizeLocationList = GetAuthrizeLocationList(UserID);
                    using (var Context = new AssetInspectorEntities())
                    {
                        // AuthrizeLocationList is an in-memory List<int>, so Contains becomes an
                        // IN list of its IDs; an empty list yields no locations.
                        locationList = await Context.Locations.Where(e => !e.IsDeleted).Include("LTLocationType").Where(e => AuthrizeLocationList.Contains(e.LocationID)).ToFlatLocationViewModel().ToListAsync();
                        SystemCache.AddData(UserID.ToString(), SystemCacheVariables.UserLocationList, locationList);

                        return locationList;
                    }
                }

                locationList =
          SystemCache.GetData(UserID.ToString(), SystemCacheVariables.UserLocationList) as
            List<LocationViewModel>;
                return locationList;

            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "AuthorizationModel.GetUserLocationList", "AssetInspector.Logic", "System");

                // Null, not an empty list, signals failure here; the overloads below use the
                // result inside their own try blocks.
                return null;
            }
        }

        /// <summary>
        /// The predicate is a Func, not an Expression, so filtering runs in memory over the cached
        /// list. Where is deferred, so the predicate runs only when the caller enumerates the
        /// result.
        /// </summary>
        public static async Task<IEnumerable<LocationViewModel>> GetUserLocationList(Func<LocationViewModel, bool> Predicate, int UserID)
        {
            try
            {
                var Model = await GetUserLocationList(UserID);
                // If the base call returned null, Where throws ArgumentNullException, which is
                // caught and turned into another null.
                return Model.Where(Predicate);

            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "AuthorizationModel.GetUserLocationList", "AssetInspector.Logic", "System");

                return null;
            }
        }


        /// <summary>
        /// Take keeps at most MaxItem entries in list order: a MaxItem of 0 or less gives an empty
        /// result, and a MaxItem of 5 over three locations returns all three.
        /// </summary>
        public static async Task<IEnumerable<LocationViewModel>> GetUserLocationList(int UserID, int MaxItem)
        {
            try
            {
                var Model = await GetUserLocationList(UserID);
                return Model.Take(MaxItem);

            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "AuthorizationModel.GetEmployeeList", "AssetInspector.Logic", "System");

                return null;
            }
        }

        /// <summary>
        /// Applies the same cache-then-query pattern to the user's favourite locations, keyed by
        /// UserFavLocationList.
        /// </summary>
        public static async Task<IEnumerable<LocationViewModel>> GetUserFavLocationList(int UserID)
        {
            try
            {
                new System.Resources.ResourceManager(typeof(Resuorces.Lookup.ResLocationType));
                var locationList = Enumerable.AsEnumerable(new List<LocationViewModel>());
                if (SystemCache.GetData(UserID.ToString(), SystemCacheVariables.UserFavLocationList) == null)

                {
                    var AuthrizeLocationList = GetAuthrizeLocationList(UserID);
                    using (var Context = new AssetInspectorEntities())
                    {
                        // Both conditions are needed: the favourite row must belong to this user
                        // and point at a location in the authorized ID list.
                        locationList = await Context.UserProfileFavLocations.Include("Location").Include("Location.LTLocationType").Where(e => (AuthrizeLocationList.Contains(e.LocationID)) && e.UserID == UserID).Select(e => e.Location).ToFlatLocationViewModel().ToListAsync();
                        SystemCache.AddData(UserID.ToString(), SystemCacheVariables.UserFavLocationList, locationList);

                        return locationList;
                    }
                }

                locationList =
          SystemCache.GetData(UserID.ToString(), SystemCacheVariables.UserFavLocationList) as
            List<LocationViewModel>;
                return locationList;

            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "AuthorizationModel.GetUserFavLocationList", "AssetInspector.Logic", "System");
            }
            // Reached only after an exception has been logged.
            return null;
        }

        /// <summary>
        /// Filters the favourite list in memory, deferred in the same way as the
        /// GetUserLocationList predicate overload.
        /// </summary>
        public static async Task<IEnumerable<LocationViewModel>> GetUserFavLocationList(Func<LocationViewModel, bool> Predicate, int UserID)
        {
            try
            {
                var Model = await GetUserFavLocationList(UserID);
                return Model.Where(Predicate);

            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "AuthorizationModel.GetUserLocationList", "AssetInspector.Logic", "System");

                return null;
            }
        }


        /// <summary>
        /// Limits the favourite list with Take, so a MaxItem of 0 or less gives an empty result.
        /// </summary>
        public static async Task<IEnumerable<LocationViewModel>> GetUserFavLocationList(int UserID, int MaxItem)
        {
            try
            {
                var Model = await GetUserFavLocationList(UserID);
                return Model.Take(MaxItem);

            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "AuthorizationModel.GetEmployeeList", "AssetInspector.Logic", "System");

                return null;
            }
        }
    }
}
