/*
 * Two asynchronous Entity Framework operations on assets: one registers a batch of new assets
 * against a form, and the other applies tag changes sent with a sync state. CreateAssets writes in
 * three saves: the assets, then their form registration items, then per-asset transaction logs
 * whose IDs are written back onto those items. UpdateAssetTags opens its own context and handles
 * Modified, then Added, then Deleted rows, grouped by asset. It logs a tag transaction after each
 * asset's save and queues registration rows. Errors are recorded through Operation.AddSystemBug,
 * and callers get false or null instead of an exception.
 */
using AssetInspector.Common;
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetModel
    {
        #region Post
        public static async Task<bool> CreateAssets(AssetInspectorEntities Context, AssetForm _AssetForm, string UserName, List<TempAssetViewModel> TempAssetList)
        {
            try
            {
                var transactionName = Resuorces.Asset.ResTrans.Asset;
                // One system transaction is shared by the whole batch; its message names the form
                // code, and its ID is stamped on every registration item below.
                var TransactionID = Operation.AddSystemTransaction(Context, "تم إضافة " + transactionName + " الي نموذج التسجيل رقم : " + _AssetForm.FormCode, UserName, TransactionType.AddAsset).Value;
                var NewAssetID = Context.Assets.Count();
                var ClassIdsList = TempAssetList.Select(e => e.ClassID).Distinct();
                // For each requested class that has a classification row, this finds the highest
                // existing AssetCode in that class, or 0 when the class has no assets yet, so a
                // new class starts at 1. A class with no classification row is absent from this
                // list, and every item of that class gets code 1.
                var MaxCodeList = Context.AssetsClassfications.Where(e => ClassIdsList.Contains(e.ClassID)).GroupBy(e => e.ClassID, e => e,
                    (key, g) => new tempAssetcodeclass { MaxAssetCode = Context.Assets.Where(e => e.AssetClassID == key).Count() == 0 ? 0 : Context.Assets.Where(e => e.AssetClassID == key).Max(e => e.AssetCode), ClassID = key }).ToList();
                // The class's entry in MaxCodeList is advanced for each item, so items of the same
                // class get the next codes in turn. For example, if class 7 is at 12 and three
                // items arrive, they get 13, 14 and 15.
                var assetsToInsert = TempAssetList.Select(e => new Asset
                {
                    AssetCode = MaxCodeList.FirstOrDefault(x => x.ClassID == e.ClassID) == null ? 1 : ++MaxCodeList.FirstOrDefault(x => x.ClassID == e.ClassID).MaxAssetCode,
                    AssetName = e.AssetName,
                    Description = e.Description,
                    GurdianShipFormID = _AssetForm.FormID,
                    AssetClassID = e.ClassID,
                    LocationID = e.LocationID,
                    AssetWeightUnit = e.AssetWeightUnitID,
                    Quantity = e.Quantity,
                    Weight = e.Weight,
                    AssetStateID = AssetStates.Normal,
                    AssetDepartmentCode = e.DepartmentCode,
                    OrientationID = _AssetForm.OrientationID,
                    OrganizationFormDate = _AssetForm.CreateTime,
                    SectorID = _AssetForm.SectorID,
                    // Every asset has its price row; the transaction log below copies it.
                    AssetPrice = new AssetPrice { CurrentPrice = e.CurrentPrice, FirstPrice = e.FirstPrice, CostPrice = e.FirstPrice, SalePrice = e.SalePrice,
                        ExtraUnitCost = e.ExtraUnitCostPrice, ProfitUnitAmount = e.ProfitUnitAmount, LastPriceDate = e.LastUpdatePriceDate }
                }).ToList();
                try
                {
                    // Detection is off only around AddRange, and the finally restores it even if
                    // AddRange throws, so the following SaveChangesAsync runs with detection on.
                    Context.Configuration.AutoDetectChangesEnabled = false;
                    Context.Assets.AddRange(assetsToInsert);
                }
                finally
                {
                    Context.Configuration.AutoDetectChangesEnabled = true;
                }
                // The registration items below read each asset's AssetID, so the assets are saved
                // before the items are built.
                await Context.SaveChangesAsync();
                // Only the assets just created get registration items and logs; assets already on
                // the form keep theirs.
                var Assets = assetsToInsert;
                // The projection is lazy and is enumerated once, by the AddRange inside the try.
                var AssetFormRegistrationItems = Assets.Select(e => new AssetFormRegistrationItem
                {
                    AssetFormID = (int)(e.GurdianShipFormID),
                    AssetID = e.AssetID,
                    TransactionID = TransactionID

                });
                try
                {
                    Context.Configuration.AutoDetectChangesEnabled = false;
                    Context.AssetFormRegistrationItems.AddRange(AssetFormRegistrationItems);
                }
                finally
                {
                    Context.Configuration.AutoDetectChangesEnabled = true;
                }
                // The items must be stored before the loop below, which fetches each one back from
                // the database by AssetID.
                await Context.SaveChangesAsync();
                try
                {
                    Context.Configuration.AutoDetectChangesEnabled = false;
                    foreach (var asset in Assets)
                    {

                        // The AssetTransactionID comes from the object that AddAssetTransaction
                        // returns.
                        var log = AddAssetTransaction(Context, asset, (int)TransactionType.AddAsset, _AssetForm.FormID,
                                    (int)TransactionType.AddAssetDetails, UserName);

                        // SingleOrDefault runs a query and expects exactly one registration item
                        // per asset; a second match would throw into the catch. The changed
                        // property is picked up because detection is restored before the final
                        // save.
                        Context.AssetFormRegistrationItems.SingleOrDefault(e => e.AssetID == asset.AssetID).AssetTransactionID = log.AssetTransactionID;
                    }
                }
                finally
                {
                    Context.Configuration.AutoDetectChangesEnabled = true;
                }
                await Context.SaveChangesAsync();
                return true;
            }
            catch (Exception ex)
            {
                // Each SaveChangesAsync commits on its own, so a failure at the second or third
                // save returns false while the rows saved earlier stay in the database.
                Operation.AddSystemBug(ex, "AssetModel - CreateAssets", "AssetInspector.Lite", "System");
                return false;
            }
        }
        #endregion

        #region PutTransaction
        /// <summary>
        /// Returns one SyncResult for each incoming Modified tag that matched a stored tag. An
        /// empty list means nothing matched, and null means the outer catch ran.
        /// </summary>
        public static async Task<List<SyncResult>>
            UpdateAssetTags(string UserID, int locationID, List<TempAssetBaseViewModel> AssetList)
        {
            // The method owns this context, and the finally block disposes it on every path.
            var Context = new AssetInspectorEntities();
            var syncResults = new List<SyncResult>();
            try
            {
                // If no account has this Id, FirstOrDefault yields null and reading UserName
                // throws into the outer catch, so the method returns null.
                var userName = Context.UserAccounts.Where(e => e.Id == UserID).FirstOrDefault().UserName;
                var registerIDList = new List<string>();

                #region Updates

                // The Modified rows of one asset are taken as that asset's full tag set; only
                // TagID, TagValue and TagTypeID are kept from each row.
                var groupForUpdateTagsList = AssetList.Where(e => e.State == SyncState.Modified).GroupBy(e => new { e.AssetID }, e =>
                              new AssetTagBaseViewModel { TagID = e.TagID, TagValue = e.TagValue, TagTypeID = e.AssetTagTypeID }).ToList();
                foreach (var tagGroup in groupForUpdateTagsList)
                {
                    try
                    {

                        // The group is copied to a local because the queries below capture it.
                        var l = tagGroup;
                        var dbTags = await Context.AssetTags.Where(e => e.AssetID == l.Key.AssetID).ToListAsync();
                        // For example, if the asset has stored tags 1, 2 and 3 and the rows carry
                        // 2, 3 and 4, then tag 1 is removed, 4 is added, and 2 and 3 get new byte
                        // values.
                        var deletedTags = from p in dbTags
                                          where !l.Select(x => x.TagID).Contains(p.TagID)
                                          select p;
                        Context.Configuration.AutoDetectChangesEnabled = false;
                        deletedTags.AddToDeleteQueue();
                        var newTakgCollection = l.Where(e => !dbTags.Select(d => d.TagID).Contains(e.TagID));
                        Context.Configuration.AutoDetectChangesEnabled = false;
                        var newTagEntityCollection = from e in newTakgCollection
                                                     select new AssetTag
                                                     {
                                                         AssetID = l.Key.AssetID,
                                                         TagID = e.TagID,
                                                         TagTypeID = e.TagTypeID,
                                                         ByteValue = e.TagValue,
                                                         CountryID = MySettings.Default.DefaultCountry,
                                                         CreationDate = DateTime.Now
                                                     };
                        Context.Configuration.AutoDetectChangesEnabled = false;
                        Context.AssetTags.AddRange(newTagEntityCollection);
                        await Context.SaveChangesAsync();
                        // This log is written after the new tags are saved, and its ID goes on the
                        // queued registration for those tags.
                        var logNewAssetTag = await AddAssetTagTransaction(Context, l.Key.AssetID, (int)TransactionType.EditAssetTags, userName);
                        Context.Configuration.AutoDetectChangesEnabled = false;
                        newTagEntityCollection.AddToInsertQueue(new AssetTagRegistration
                        {
                            AssetID = l.Key.AssetID,
                            WorkingPlaceID = locationID,
                            TransactionID = logNewAssetTag.AssetTransactionID
                        });
                        // Incoming tags that match stored ones only overwrite ByteValue. Only
                        // these tags add a Modified SyncResult, with the same old and new GUID.
                        // Detection goes back on so the save below sees the ByteValue changes.
                        Context.Configuration.AutoDetectChangesEnabled = true;
                        foreach (var item in l.Where(e => dbTags.Select(d => d.TagID).Contains(e.TagID)))
                        {
                            var tag = dbTags.SingleOrDefault(e => e.TagID == item.TagID);
                            tag.ByteValue = item.TagValue;
                            var syncResultItem = new SyncResult
                            {
                                AssetUID = (await Context.Assets.FirstAsync(e => e.AssetID == l.Key.AssetID)).AssetUID,
                                NewGuid = item.AssetTagUID,
                                OldGuid = item.AssetTagUID,
                                State = SyncState.Modified
                            };
                            syncResults.Add(syncResultItem);
                        }
                        await Context.SaveChangesAsync();

                        // A second EditAssetTags log is written for the same asset, after the byte
                        // values are saved.
                        var logUpdateAssetTag = await AddAssetTagTransaction(Context, l.Key.AssetID, (int)TransactionType.EditAssetTags, userName);
                    }
                    catch (Exception ex)
                    {

                        // A failure is logged for this asset only, and the loop moves on to the
                        // next asset. Saves already made for the failed asset remain.
                        Operation.AddSystemBug(ex, "AssetTagModel -> UpdateAssetTags");
                    }
                }
                await Context.SaveChangesAsync();
                #endregion

                #region Inserts
                // Added rows are handled per asset, with one save and one AddAssetDetails log per
                // asset.
                foreach (var item in AssetList.Where(e => e.State == SyncState.Added).GroupBy(e => e.AssetID, e => e))
                {
                    Context.Configuration.AutoDetectChangesEnabled = false;
                    // Added rows are grouped by TagValue, and the group's TagID is then matched
                    // against PredefindTags.TagID. Duplicate values within one asset therefore
                    // yield a single tag.
                    var Newtags = item.GroupBy(e => e.TagValue, e => e);
                    foreach(var tag  in Newtags)
                    {
                        var tagID = tag.First().TagID;
                        // If a TagID has no PredefindTags row, predifinedtag is null and reading
                        // its TagID throws into the outer catch.
                        var predifinedtag = Context.PredefindTags.FirstOrDefault(p => p.TagID == tagID);
                        var newAssetTag = new AssetTag
                        {
                            AssetID = item.Key,
                            TagID = predifinedtag.TagID,
                            TagTypeID = tag.First().AssetTagTypeID,
                            ByteValue = tag.Key,
                            CountryID = MySettings.Default.DefaultCountry,
                            CreationDate = DateTime.Now,
                            Prefinedtag = predifinedtag
                        };
                        Context.AssetTags.Add(newAssetTag);
                    }

                    await Context.SaveChangesAsync();
                    var transactionLogNew = await AddAssetTagTransaction(Context, item.Key, (int)TransactionType.AddAssetDetails, userName);
                    // Every Added row of this asset is queued, including rows whose duplicate
                    // TagValue produced no separate tag.
                    AssetList.Where(x => x.State == SyncState.Added && x.AssetID == item.Key).AddToInsertQueue(new AssetTagRegistration
                    {
                        AssetID = item.Key,
                        WorkingPlaceID = locationID,
                        TransactionID = transactionLogNew.AssetTransactionID
                    });
                }
                #endregion

                #region Deletes
                // Only the listed tag IDs of this asset are matched, so a TagID that is shared
                // with other assets is not touched.
                foreach (var item in AssetList.Where(e => e.State == SyncState.Deleted).GroupBy(e => e.AssetID, e => e))
                {
                    Context.Configuration.AutoDetectChangesEnabled = false;
                    var itemKey = item.Key;
                    var itemTagIDs = item.Select(e => e.TagID).ToList();
                    var tagDeletedFromDB = from p in Context.AssetTags
                                           where itemTagIDs.Contains(p.TagID)
                                           && p.AssetID == itemKey
                                           select p;
                    tagDeletedFromDB.AddToDeleteQueue();
                    await Context.SaveChangesAsync();
                }
                #endregion
                // The deleted registrations are passed on before the inserted ones, and both use
                // this same context.
                var registeredDeleted = AssetList.Where(e => e.State == SyncState.Deleted).ToList();
                await registeredDeleted.DeleteFromeDB(Context);
                var registeredinsert = AssetList.Where(e => e.State == SyncState.Added).ToList();
                await registeredinsert.InsertToDB(Context);
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "AssetModel - UpdateAssetTags");
                // Returning null lets callers tell a failed run from one with no matched tags.
                return null;
            }
            finally
            {
                Context.Dispose();
            }
            return syncResults;
        }

        #endregion
    }
}
