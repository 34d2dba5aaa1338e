/*
 * Lists the temporary guardianship items of one temp process that can still be transferred, for
 * callers that need a synchronous result.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AssetInspector.Logic.ViewModel;
using System.Threading.Tasks;
using AssetInspector.DB;

namespace AssetInspector.Logic.Model
{
    public static class AssetGuardianshipModel
    {
        /// <summary>
        /// Rows are kept only when the item is not yet transferred, its asset is neither removed
        /// nor pending, and the asset's location is in AuthrizeLocationList. An empty list
        /// therefore returns nothing. A null AssetID means all assets of the process.
        /// </summary>
        public static List<AssetTransferViewModel> getGuradenTempAssets(int? AssetID, int TempProcessID, bool IsItemsSelected, List<int> AuthrizeLocationList
        )
        {
            // The async query runs on the thread pool and is blocked on with Result, so a fault
            // reaches the caller wrapped in an AggregateException.
            return Task.Run(async () =>
            {
                using (var Context = new AssetInspectorEntities())
                {
                    // Selected items are sorted first, so the cap drops unselected rows before
                    // selected ones.
                    return await Context.TempProcessGuardenItems
                        .Where(e => (!AssetID.HasValue || e.AssetID == AssetID.Value) && e.TempProcessID == TempProcessID &&
                                    !e.IsTransfare && !e.Asset.IsRemoved && !e.Asset.IsPendingState && 
                                    AuthrizeLocationList.Contains(e.Asset.LocationID))
                        .ToIQueryableTransferAssetsViewModel(new List<int>(), IsItemsSelected)
                        .OrderByDescending(e => e.IsSelected)
                        .Take(MaxRecordItems)
                        .ToListAsync();
                }
            }).Result;
        }

        /// <summary>
        /// Caps the rows returned per call at 5000.
        /// </summary>
        private static int MaxRecordItems = 5000;
    }
}
