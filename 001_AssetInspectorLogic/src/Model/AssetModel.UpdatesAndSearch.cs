/*
 * Applies the results of asset forms (edit, return of undelivered items, location transfer, return
 * to warehouse, custody) to asset rows, and runs the asset and audit searches. Each update method
 * records one system transaction through Operation.AddSystemTransaction. It then adds a per-asset
 * transaction log with AddAssetTransaction, changes the asset's fields and links the matching form
 * item to that log. Most methods then hand off to an AssetFormModel helper and save once at the
 * end. The custody update writes through raw SQL commands instead of tracked entities. The two
 * search methods each open their own short-lived context with change tracking turned off, filter
 * through Predicates and project into view models.
 */
using AssetInspector.Common;
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Logic.ViewModel.Auditing;
using AssetInspector.Resuorces.Asset;
using Z.EntityFramework.Plus;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetModel
    {
        #region CheckIn

        #region Update
        /// <summary>
        /// Copies the non-empty fields of EditForm onto every listed asset. A null field means
        /// "leave as is", so only the values the user filled in are overwritten. All tracked
        /// changes, including the new tags, are written by the single SaveChangesAsync at the end.
        /// </summary>
        public static async Task UpdateAssets(AssetInspectorEntities Context, List<int> AssetIDsList, AssetForm _AssetForm,
                                              AssetEditFormViewModel EditForm, List<AssetTagViewModel> TagList, string UserName)
        {
            // Returning here, before AddSystemTransaction, means an empty request leaves no system
            // transaction behind.
            if (AssetIDsList == null || AssetIDsList.Count == 0)
            {
                return;
            }
            #region Create Transaction

            // IDs with no matching asset are skipped without error. A repeated ID still yields one
            // asset, because Contains becomes an IN filter.
            var AssetList = Context.Assets.Where(a => AssetIDsList.Contains(a.AssetID)).ToList();
            // One transaction ID is shared by every asset and price row changed in this call, so
            // they can be traced back to this form. The .Value assumes the call returns a value.
            var TransactionID = Operation.AddSystemTransaction(Context, "تم تعديل الأصول - نموذج تعديل الأصول رقم  : " +
                _AssetForm.FormCode, UserName, TransactionType.System).Value;
            #endregion

            foreach (var _Asset in AssetList)
            {
                // The log item is created before any field changes. It is passed to
                // UpdateAssetEditFormItems at the end of the loop so the form's edit items point
                // at it.
                var AssetTransactionItem = AddAssetTransaction(Context, _Asset, (int)ProcessTypeID.Update, _AssetForm.FormID, _AssetForm.FormProcessReasonID, UserName);

                // For the lookup IDs, null and also zero or negative values keep the current
                // value. For example, AssetStateID 0 leaves the state unchanged.
                if (EditForm.AssetUnitID != null && EditForm.AssetUnitID > 0)
                {
                    _Asset.AssetUnit = EditForm.AssetUnitID.Value;
                }
                if (EditForm.AssetStateID != null && EditForm.AssetStateID > 0)
                {
                    _Asset.AssetStateID = EditForm.AssetStateID.Value;
                }
                if (EditForm.ColorID != null && EditForm.ColorID > 0)
                {
                    _Asset.ColorID = EditForm.ColorID.Value;
                }
                // ClassID is not nullable, so only a positive value replaces the class.
                if (EditForm.ClassID > 0)
                {
                    _Asset.AssetClassID = EditForm.ClassID;
                }

                // A start date is applied only together with a plan. A plan given without a date
                // keeps the asset's old start date, and a date given without a plan is ignored.
                if (EditForm.MaintancePlanID != null)
                {
                    _Asset.MaintancePlanID = EditForm.MaintancePlanID;
                    if (EditForm.StartMaintancePlanDate != null)
                    {
                        _Asset.StartMaintancePlanDate = EditForm.StartMaintancePlanDate;
                    }
                }

                // Unlike the lookup IDs, these only check for null, so zero is a real value. For
                // example, NewQuanitiy 0 sets Quantity to 0.
                if (EditForm.NewQuanitiy != null)
                {
                    _Asset.Quantity = EditForm.NewQuanitiy.Value;
                }
                if (EditForm.NewWeight != null)
                {
                    _Asset.Weight = EditForm.NewWeight.Value;
                }
                if (EditForm.IsContainer != null)
                {
                    _Asset.IsContainer = EditForm.IsContainer.Value;
                }
                if (EditForm.IsDepreciable != null)
                {
                    _Asset.IsDepreciable = EditForm.IsDepreciable.Value;
                }
                if (EditForm.IsTrackable != null)
                {
                    _Asset.IsTrackable = EditForm.IsTrackable.Value;
                }
                // Each price field that is set stamps UpdateTransactionID and LastPriceDate again,
                // so any single price change marks the price row as updated by this transaction.
                // These lines require _Asset.AssetPrice to be non-null.
                if (EditForm.CurrentPrice != null)
                {
                    _Asset.AssetPrice.CurrentPrice = EditForm.CurrentPrice.Value;
                    _Asset.AssetPrice.UpdateTransactionID = TransactionID;
                    _Asset.AssetPrice.LastPriceDate = DateTime.Now;
                }
                if (EditForm.CostPrice != null)
                {
                    _Asset.AssetPrice.CostPrice = EditForm.CostPrice;
                    _Asset.AssetPrice.UpdateTransactionID = TransactionID;
                    _Asset.AssetPrice.LastPriceDate = DateTime.Now;
                }
                if (EditForm.NewExtraUnitCost != null)
                {
                    _Asset.AssetPrice.ExtraUnitCost = EditForm.NewExtraUnitCost;
                    _Asset.AssetPrice.UpdateTransactionID = TransactionID;
                    _Asset.AssetPrice.LastPriceDate = DateTime.Now;
                }
                if (EditForm.NewProfitUnitAmount != null)
                {
                    _Asset.AssetPrice.ProfitUnitAmount = EditForm.NewProfitUnitAmount;
                    _Asset.AssetPrice.UpdateTransactionID = TransactionID;
                    _Asset.AssetPrice.LastPriceDate = DateTime.Now;
                }

                if (EditForm.SalePrice != null)
                {
                    _Asset.AssetPrice.SalePrice = EditForm.SalePrice;
                    _Asset.AssetPrice.UpdateTransactionID = TransactionID;
                    _Asset.AssetPrice.LastPriceDate = DateTime.Now;
                }

                // A code containing "--" clears the group, so "--x--" gives null and "A1" is
                // stored as is. An empty code leaves the group unchanged.
                if (!string.IsNullOrEmpty(EditForm.AssetGroupCode))
                {
                    if (EditForm.AssetGroupCode.Contains("--"))
                    {
                        _Asset.AssetGroupCode = null;
                    }
                    else
                    {
                        _Asset.AssetGroupCode = EditForm.AssetGroupCode;
                    }
                }

                // DeleteImage wins over a new photo: when both are sent, the second check sets
                // AssetPhoto to null.
                if (!string.IsNullOrEmpty(EditForm.NewAssetPhoto) && !EditForm.DeleteImage)
                {
                    _Asset.AssetPhoto = EditForm.NewAssetPhoto;
                }
                if (EditForm.DeleteImage)
                {
                    _Asset.AssetPhoto = null;
                }

                // Every edited asset ends up owned by this form, with its pending flag and pending
                // form cleared whichever fields changed.
                _Asset.UpdateTransactionID = TransactionID;
                _Asset.GurdianShipFormID = _AssetForm.FormID;
                _Asset.IsPendingState = false;
                _Asset.PendingProcessedFormID = null;
                await AssetFormModel.UpdateAssetEditFormItems(Context, _AssetForm, _Asset, AssetTransactionItem);
            }

            // Tags are applied only to the first loaded asset. Its existing tags are batch-deleted
            // in the database right away, then TagList is added as new rows. If no listed ID
            // matched an asset, First throws here after the loop.
            if (TagList != null && TagList.Count > 0)
            {
                var AssetID = AssetList.First().AssetID;
                await Context.AssetTags.Where(e => e.AssetID == AssetID).DeleteAsync();
                TagList.ForEach(tag =>
                {
                    var ass = new AssetTag
                    {
                        AssetID = AssetList.First().AssetID,
                        TagID = tag.NewTagID,
                        TagTypeID = tag.NewTagTypeID,
                        TID = tag.NewTID
                    };
                    Context.AssetTags.Add(ass);
                });
            }

            // Writes the field edits, price changes, log rows and new tags together. The tag
            // delete above has already run on its own.
            await Context.SaveChangesAsync();
        }
        #endregion
        #region Return Undelevered

        /// <summary>
        /// Finishes a return of undelivered assets. Each asset is released from its pending state
        /// and the form's return-receiver item is linked to the new log entry.
        /// </summary>
        public static async Task ReturnRecieveAssets(AssetInspectorEntities Context, List<int> AssetIDsList, AssetForm _AssetForm, string UserName)
        {
            if (AssetIDsList == null || AssetIDsList.Count == 0)
            {
                return;
            }
            #region Create Transaction

            var AssetList = Context.Assets.Where(a => AssetIDsList.Contains(a.AssetID)).ToList();
            var TransactionID = Operation.AddSystemTransaction(Context, "تم إرجاع الأصول من التوزيع  رقم  : " + _AssetForm.FormCode, UserName, TransactionType.System).Value;
            var TransferReasonList = Context.LTAssetTransferReasons.ToList();
            #endregion
            foreach (var _Asset in AssetList)
            {
                // Logged as ReturningDistribution under this form and its reason.
                var AssetTransactionLog = AddAssetTransaction(Context, _Asset, (int)ProcessTypeID.ReturningDistribution, _AssetForm.FormID, _AssetForm.FormProcessReasonID, UserName);
                _Asset.UpdateTransactionID = TransactionID;
                _Asset.IsPendingState = false;
                _Asset.PendingProcessedFormID = null;
                // Single requires exactly one return-receiver row for this form and asset. None or
                // several throw and stop the loop before anything is saved.
                Context.AssetFormReturnRecieverItems.Single(e => e.AssetFormID == _AssetForm.FormID &&
                e.AssetID == _Asset.AssetID).AssetTransactionID = AssetTransactionLog.AssetTransactionID;
            }
            await Context.SaveChangesAsync();
        }
        #endregion
        #region Transfer 

        /// <summary>
        /// Moves each listed asset under a transfer form. TransferAssetList must not be empty,
        /// because the first entry's NewLocationName is read for the transaction text, and that one
        /// name describes every asset.
        /// </summary>
        public static async Task UpdateAssetsLoaction(AssetInspectorEntities Context, List<AssetTransferViewModel> TransferAssetList,
                                                      AssetForm _AssetForm, string UserName)
        {
            // The ID projection stays deferred and is translated into the IN filter of the next
            // query.
            var TempAssetListLDs = TransferAssetList.Select(t => t.AssetID);
            var AssetList = Context.Assets.Where(a => TempAssetListLDs.Contains(a.AssetID)).ToList();
            #region Create Transaction
            var TransactionID = Operation.AddSystemTransaction(Context, "تم إضافة " + ResTrans.Asset
                 + " الي نموذج نقل موقع رقم : " + _AssetForm.FormID.ToString() + " والموقع الجديد : " + TransferAssetList.FirstOrDefault().NewLocationName, UserName, TransactionType.System).Value;
            #endregion
            foreach (var _Asset in AssetList)
            {
                var AssetTransactionLog = AddAssetTransaction(Context, _Asset, (int)ProcessTypeID.TransferForm, _AssetForm.FormID,
                                                              _AssetForm.FormProcessReasonID, UserName);
                _Asset.GurdianShipFormID = _AssetForm.FormID;
                _Asset.UpdateTransactionID = TransactionID;
                // Single requires each asset ID to appear exactly once in TransferAssetList, and a
                // duplicate throws.
                _Asset.AssetStateID = TransferAssetList.Single(e => e.AssetID == _Asset.AssetID).NewAssetStateID;
                // A transfer to a warehouse only marks the asset as not received, keeping its
                // location and pending flags. Any other reason moves it to NewLocationID at once
                // and clears the pending state.
                if (_AssetForm.FormProcessReasonID == (int)TransforReason.TransferToWarehouse)
                {
                    _Asset.IsRecieved = false;
                }
                else
                {
                    _Asset.LocationID = TransferAssetList.SingleOrDefault(t => t.AssetID == _Asset.AssetID).NewLocationID;
                    _Asset.IsPendingState = false;
                    _Asset.PendingProcessedFormID = null;
                }
                // Updates the form's transfer items for this asset with the log just created,
                // before the shared save.
                await AssetFormModel.UpdateAssetFormTransferItems(Context, _AssetForm, _Asset, AssetTransactionLog);
            }
            await Context.SaveChangesAsync();
        }

        /// <summary>
        /// Return-to-warehouse form. Unlike the transfer, every asset always gets its new location
        /// and state and is released from pending. The log still uses ProcessTypeID.TransferForm,
        /// and the return items are updated through UpdateAssetFormReturnItems.
        /// </summary>
        public static async Task UpdateAssetsLoactionFrReturn(AssetInspectorEntities Context, List<AssetTransferViewModel> RetuenAssetList,
                                              AssetForm _AssetForm, string UserName)
        {
            var TempAssetListLDs = RetuenAssetList.Select(t => t.AssetID);
            var AssetList = Context.Assets.Where(a => TempAssetListLDs.Contains(a.AssetID)).ToList();

            #region Create Transaction
            // As with transfers, the first entry's location name describes the whole list, so
            // RetuenAssetList must not be empty.
            var TransactionID = Operation.AddSystemTransaction(Context, "تم إضافة " + ResTrans.Asset +
                              " الي نموذج ارجاع الاصول   رقم : " + _AssetForm.FormID.ToString() + "  الى المستودع : " +
                               RetuenAssetList.FirstOrDefault().NewLocationName, UserName, TransactionType.System).Value;
            #endregion

            foreach (var _Asset in AssetList)
            {
                var AssetTransactionLog = AddAssetTransaction(Context, _Asset, (int)ProcessTypeID.TransferForm, _AssetForm.FormID,
                                                              _AssetForm.FormProcessReasonID, UserName);
                // The new location and state come from the entry with the same asset ID. Single
                // makes a duplicate entry throw.
                _Asset.LocationID = RetuenAssetList.SingleOrDefault(t => t.AssetID == _Asset.AssetID).NewLocationID;
                _Asset.AssetStateID = RetuenAssetList.Single(e => e.AssetID == _Asset.AssetID).NewAssetStateID;
                _Asset.UpdateTransactionID = TransactionID;
                _Asset.GurdianShipFormID = _AssetForm.FormID;
                _Asset.IsPendingState = false;
                _Asset.PendingProcessedFormID = null;
                await AssetFormModel.UpdateAssetFormReturnItems(Context, _AssetForm, _Asset, AssetTransactionLog);
            }
            await Context.SaveChangesAsync();
        }


        #endregion

        #region GurdeinShip
        /// <summary>
        /// Puts the listed assets into the custody of an employee through this form. The process
        /// type name read from the lookup only feeds the transaction text. Rows are changed by raw
        /// SQL commands that run immediately, so this method has no final SaveChangesAsync.
        /// </summary>
        public static async Task UpdateAssetGurdianship(AssetInspectorEntities Context, List<AssetTransferViewModel> TransferAssetList,
                                                        AssetForm _AssetForm, string UserName)
        {
            var FProcessTypeList = await LookUpModel.GetProcessTypeList();
            // The name is looked up by the form's FormProcessTypeID. SingleOrDefault throws if the
            // lookup holds that key more than once.
            var FProcessTypeName = FProcessTypeList.SingleOrDefault(e => e.Key == _AssetForm.FormProcessTypeID).Value;

            #region Create Transaction
            var TransactionID = Operation.AddSystemTransaction(Context, "تم إضافة " + ResTrans.Asset + " إلي نموذج " + FProcessTypeName +
                " رقم " + _AssetForm.FormID.ToString() + " إلي الموظف:" + TransferAssetList.FirstOrDefault().NewGurdianShipName
                 , UserName, TransactionType.System).Value;
            #endregion
            var ListOfID = TransferAssetList.Select(t => t.AssetID);
            foreach (int AssetID in ListOfID)
            {
                // This AddAssetTransaction overload takes the asset ID and a user ID resolved from
                // UserName. Its result is written below as the item's AssetTransactionID.
                var AssetTransactionID = AddAssetTransaction(Context, AssetID, (int)eAssetFormProcessTypes.AssetCustody, _AssetForm.FormID, _AssetForm.FormProcessReasonID, LookUpModel.GetUserID(UserName));
                // The {0}..{3} markers are not string formatting. ExecuteSqlCommandAsync turns
                // them into database parameters from the arguments that follow, in that order.
                string Query = @"UPDATE ASSETS SET GurdianShipFormID={0},
                                              AssetStateID = {1},
                                               UpdateTransactionID = {2},
                                               IsPendingState =0,PendingProcessedFormID=null 
                                   WHERE AssetID={3}";
                // Each asset gets its own UPDATE, so a list of N assets costs 2N commands. Single
                // makes an asset ID that is missing from the list, or repeated, throw.
                await Context.Database.ExecuteSqlCommandAsync(Query, _AssetForm.FormID,
                    TransferAssetList.Single(e => e.AssetID == AssetID).NewAssetStateID, TransactionID, AssetID);

                // Links the custody item of this form and asset to the log entry created above.
                Query = @"UPDATE AssetFormGurdianshipItem SET AssetTransactionID={0}                                            
                                   WHERE AssetID={1} and GurdianshipFormID ={2}";
                await Context.Database.ExecuteSqlCommandAsync(Query, AssetTransactionID, AssetID, _AssetForm.FormID);


            }
        }
        #endregion


        #region UserScheuleI
        public static async Task UpdateUserScheule(AssetInspectorEntities Context, AssetForm _AssetForm,
                                                    List<UseScheuleViewModel> ScheuleList, string UserName)
        {
            // DeleteAsync is a Z.EntityFramework.Plus batch delete filtered to this form, so it
            // removes only the UserScheduleI rows of this form. It runs against
            // the database straight away, so the first SaveChangesAsync has no tracked changes to
            // write.
            await Context.UserScheduleIs.Where(e => e.AssetFormID == _AssetForm.FormID).DeleteAsync();
            await Context.SaveChangesAsync();
            // If ScheuleList is null this throws after the delete has already run, which leaves
            // this form with no schedules. An empty list also leaves it with none.
            foreach (var t in ScheuleList)
            {
                // Each entry becomes a new row for this form, so repeated entries in ScheuleList
                // are stored as repeated rows.
                var ss = new UserScheduleI
                {
                    DayID = t.DayID,
                    FromTime = t.FromTime,
                    ToTime = t.ToTime,
                    UserID = t.UserID,
                    AssetFormID = _AssetForm.FormID
                };
                Context.UserScheduleIs.Add(ss);
            }

            // Only this save writes the new rows. The old ones were removed by the batch delete
            // above, so the two steps do not run as one transaction here.
            await Context.SaveChangesAsync();
        }
        #endregion



        #endregion
        #region Search

        #region Search New Approach
        /// <summary>
        /// Searches assets for display. It loads every navigation the view model needs in one
        /// query, filters with SearchAssetCriteria, projects into AssetViewModel and orders by
        /// location code.
        /// </summary>
        public async static Task<List<AssetViewModel>> getAssets(bool? WithPendingAsset,
                                                                 SearchViewModel Model,
                                                                 bool IsSelected,
                                                                 bool? HasGuadern,
                                                                 int UserID)
        {
            SearchViewModel SearchModel = Model;
            using (var Context = new AssetInspectorEntities())
            {
                // The longer timeout allows for the wide join built by the Includes. Change
                // tracking and validation are off because the results are only read.
                Context.Database.CommandTimeout = 120;
                Context.Configuration.AutoDetectChangesEnabled = false;
                Context.Configuration.ValidateOnSaveEnabled = false;
                // The string Includes reach the form's process type, employee and department,
                // which the lambda form of Include used here cannot express in one step. The
                // projection runs after the filter, so the OrderBy works on the view model's
                // LocationCode.
                var Result = await Context.Assets
                                   .Include(e => e.AssetsClassfication)
                                   .Include(e => e.Location)
                                   .Include(e => e.AssetTags)
                                   .Include(e => e.LTAssetState)
                                   .Include(e => e.LTAssetUnit)
                                   .Include(e => e.LTAssetUnit1)
                                   .Include(e => e.AssetMaintenancePlan)
                                   .Include(e => e.AssetPrice)
                                   .Include(e => e.AssetForm)
                                   .Include("AssetForm.LTProcessType")
                                   .Include("AssetForm.NewEmployee")
                                   .Include("AssetForm.NewEmployeeDeparment")
                                   .Include(e => e.LTColor)
                                   .Include(e => e.AssetAttachments)
                                   .Where(Predicates.SearchAssetCriteria(SearchModel, HasGuadern, WithPendingAsset, true, Context, UserID))
                                   .ToIQueryableAssetViewModel(new List<int>(), IsSelected, UserID, CultureHelper.IsRighToLeft(), PhotoBasePath)
                                   .OrderBy(e => e.LocationCode)
                                   .ToListAsync();
                return Result;
            }
        }

        #region Search Audit
        /// <summary>
        /// Synchronous wrapper over an async audit search. Task.Run moves the awaits to the thread
        /// pool, and .Result blocks the caller until the list is ready. A failure surfaces as an
        /// AggregateException.
        /// </summary>
        public static List<AuditAssetViewModel> getAudit(AuditingReportViewModel Model, int UserID)
        {

            AuditingReportViewModel SearchModel = Model;

            return Task.Run(async () =>
            {
                // Copied into a local so the query captures a plain value rather than reading the
                // static property while it is translated.
                string PhotoBasePath = AssetModel.PhotoBasePath;
                using (var Context = new AssetInspectorEntities())
                {
                    Context.Database.CommandTimeout = 120;
                    Context.Configuration.AutoDetectChangesEnabled = false;
                    Context.Configuration.ValidateOnSaveEnabled = false;
                    // Filters the present-assets rows of audit sessions with SearchAuditCriteria
                    // for this user, then projects them into audit view models.
                    var Result = await Context.AuditSessionPresentAssets
                                        .Where(Predicates.SearchAuditCriteria(SearchModel, Context, UserID)).ToIQueryableAuditViewModel(UserID, PhotoBasePath).ToListAsync();
                    return Result;
                }

            }).Result;
        }

        #endregion
        #endregion
        #endregion
    }
}
