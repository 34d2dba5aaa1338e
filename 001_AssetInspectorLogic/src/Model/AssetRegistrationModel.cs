/*
 * Reads temporary asset-registration rows and tag rows from the database and turns them into view
 * models for a registration screen. Each item query first gets the locations the user may see from
 * AuthorizationModel. It then keeps only rows whose LocationID is in that list, so callers never
 * receive items outside their locations. The item methods run their Entity Framework query inside
 * Task.Run and block on Result, so synchronous callers get a plain list or object while the query
 * itself is awaited. Every method opens and disposes its own context, so no state is shared
 * between calls.
 */
using AssetInspector.DB;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Microsoft.SqlServer.Server;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Logic.Models;

namespace AssetInspector.Logic.Model
{
    public static class AssetRegistrationModel
    {
        #region Temp Asset
        /// <summary>
        /// Returns items of one temporary process that are neither registered nor pending. They are
        /// filtered on TempProcessID rather than ProcessID. Ordering by IsSelected descending puts
        /// selected items first, and Take runs after that ordering. So when more than
        /// MaxRecordItems rows match, the selected ones are the ones kept.
        /// </summary>
        public static List<TempAssetViewModel> getTempAssetsForTempAssetProcessID(int TempAssetProcessID,bool IsItemsSelected, int UserID)
        {
            var AuthrizeLocationList = AssetInspector.Logic.Models.AuthorizationModel.GetAuthrizeLocationList(UserID);
            var notMaintanceAttributeName = Resuorces.Asset.ResAsset.WithoutMaintancePlan;
            int MaxRecordItems =5000;
            return System.Threading.Tasks.Task.Run(async () =>
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities() )
                {
                    // The in-memory AuthrizeLocationList becomes an IN condition in SQL, so a user
                    // with no authorized locations gets an empty list.
                    return await Context.TempProcessRegistrationItems.Where(e => e.TempProcessID == TempAssetProcessID && 
                    AuthrizeLocationList.Contains(e.LocationID ) && 
                    !e.IsRegistered && !e.IsPendingState)
                        .ToTempAssetViewModel(new List<int> ()
                        , IsItemsSelected)
                        .OrderByDescending(e=> e.IsSelected)
                        .Take(MaxRecordItems).ToListAsync();
                }
            }).Result;
        }

        /// <summary>
        /// Reads tags of a process synchronously on its own context. TagTypeKey comes through the
        /// LTRFIDTagType navigation. No location authorization is applied here.
        /// </summary>
        public static List<TempAssetTagViewModel> getTempAssetTagsForProcessID(int ProcessID)
        {
            using(AssetInspectorEntities db = new AssetInspectorEntities())
            {
                return db.TempAssetTags.Where(e => e.ProcessID == ProcessID).
                    Select(tag => new TempAssetTagViewModel() { TagID = tag.TagID, TagTypeKey = tag.LTRFIDTagType.TagType, TagTypeID = tag.TagTypeID }).ToList();
            }
        }
        /// <summary>
        /// Unlike the list methods, this lookup does not filter by registered and pending state.
        /// </summary>
        public static TempAssetViewModel getTempAssetForProcessID(int ProcessID, bool IsItemsSelected,int UserID)
        {
            var AuthrizeLocationList = AssetInspector.Logic.Models.AuthorizationModel.GetAuthrizeLocationList(UserID);
            var notMaintanceAttributeName = Resuorces.Asset.ResAsset.WithoutMaintancePlan;
            return System.Threading.Tasks.Task.Run(async () =>
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities() )
                {
                    // SingleOrDefaultAsync gives null when no authorized row has this ProcessID
                    // and throws when more than one does. Callers therefore depend on ProcessID
                    // being unique among these rows.
                    return await Context.TempProcessRegistrationItems.Where(e => e.ProcessID == ProcessID &&
                    AuthrizeLocationList.Contains(e.LocationID))
                        .ToTempAssetViewModel(new List<int> ()
                        , IsItemsSelected).SingleOrDefaultAsync();
                }
            }).Result;
        }
        /// <summary>
        /// Same filters as getTempAssetsForTempAssetProcessID, but keyed on a single ProcessID and
        /// with no cap on the number of rows returned.
        /// </summary>
        public static List<TempAssetViewModel> getTempAssetsForProcessID(int ProcessID, bool IsItemsSelected, int UserID)
        {
            var AuthrizeLocationList = AssetInspector.Logic.Models.AuthorizationModel.GetAuthrizeLocationList(UserID);
            var notMaintanceAttributeName = Resuorces.Asset.ResAsset.WithoutMaintancePlan;
            return System.Threading.Tasks.Task.Run(async () =>
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities() )
                {
                    return await Context.TempProcessRegistrationItems.Where(e => e.ProcessID == ProcessID && 
                    AuthrizeLocationList.Contains(e.LocationID)&& !e.IsRegistered && !e.IsPendingState)
                        .ToTempAssetViewModel(new List<int>() 
                        , IsItemsSelected)
                        .OrderByDescending( e=> e.IsSelected)
                        .ToListAsync();
                }
            }).Result;
        }

        /// <summary>
        /// Overload for several processes: a row matches when its ProcessID is in SelectedItem, so
        /// an empty list returns nothing. The projection is always given true for its selection
        /// flag.
        /// </summary>
        public static List<TempAssetViewModel> getTempAssetsForProcessID(List<int> SelectedItem, bool IsItemsSelected, int UserID)
        {
            var AuthrizeLocationList = AssetInspector.Logic.Models.AuthorizationModel.GetAuthrizeLocationList(UserID);
            var notMaintanceAttributeName = Resuorces.Asset.ResAsset.WithoutMaintancePlan;
            return System.Threading.Tasks.Task.Run(async () =>
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities() )
                {
                    return await Context.TempProcessRegistrationItems.
                        Where(e => AuthrizeLocationList.Contains(e.LocationID) && SelectedItem.Contains(e.ProcessID) && !e.IsRegistered && !e.IsPendingState)
                        .ToTempAssetViewModel(new List<int>() 
                        , true)
                        .OrderByDescending( e=> e.IsSelected)
                        .ToListAsync();
                }
            }).Result;
        }
        #endregion
    }
}
