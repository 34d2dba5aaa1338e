/*
 * Loads, for one temporary process, the transfer items not yet transferred. Their assets must be
 * neither removed nor pending and must sit in a location the user is authorized for, optionally
 * narrowed to one asset. A fresh context is opened inside a thread-pool task and the caller blocks
 * on its Result.
 */
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Model
{
    public static class TransferAssetModel
    {
        public static List<AssetTransferViewModel> getTransferAssets(int? AssetID, int TempProcessID, bool IsItemsSelected, int UserID)
        {
            List<int> AuthrizeLocationList = Models.AuthorizationModel.GetAuthrizeLocationList(UserID);
            var assets = Task.Run(async () =>
            {
                using (AssetInspectorEntities Context = new AssetInspectorEntities())
                {
                    // A null AssetID skips the asset filter, and rows come back with selected
                    // items first.
                    var  q = await Context.TempProcessTransferItems
                        .Where(e => 
                        (!AssetID.HasValue || e.AssetID == AssetID.Value) && e.TempProcessID == TempProcessID && !e.IsTransfer && !e.Asset.IsRemoved && !e.Asset.IsPendingState
                        && AuthrizeLocationList.Contains(e.Asset.LocationID)
                        )
                        .ToIQueryableTransferAssetsViewModel(new List<int>(), IsItemsSelected).OrderByDescending(e => e.IsSelected).ToListAsync();

                    return q;
                }
            }).Result;

         
            return assets;
        }
    }
}
