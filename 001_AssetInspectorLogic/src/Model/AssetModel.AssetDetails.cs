/*
 * Read-only queries that load assets, their custom fields, tags, attachments and transaction-log
 * snapshots, and project them into view models for the logic layer. Nearly every method opens its
 * own AssetInspectorEntities context, sets a 120-second command timeout and turns off change
 * detection and validation, since nothing here is saved. The per-user asset queries first fetch
 * the user's authorized location IDs and keep only rows whose LocationID is in that list.
 * Synchronous methods run the async EF query inside Task.Run and block on Result, while the two
 * helpers that take a Context work on the caller's context instead.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Models;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Logic.ViewModel.Asset;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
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
        #region Methods

        /// <summary>
        /// Returns the asset with this ID only if it is not removed, not pending and sits in one of
        /// the user's authorized locations; otherwise the list is empty. The projection receives an
        /// empty ID list, the selected flag, the user, the current right-to-left setting and
        /// PhotoBasePath.
        /// </summary>
        public static List<AssetViewModel> getAssets(int AssetID, bool IsItemsSelected, int UserID)
        {
            // Built before the query so EF can turn Contains into an IN list over these IDs; an
            // empty list means no asset can match.
            List<int> AuthrizeLocationList = AuthorizationModel.GetAuthrizeLocationList(UserID);
            // The async query runs on a thread-pool thread and Result blocks the caller until it
            // finishes; a failure surfaces as an AggregateException wrapping the EF error.
            return Task.Run(async () =>
            {
                using (var Context = new AssetInspectorEntities())
                {
                    // Reports and lookups over many rows can exceed the default timeout, so each
                    // query allows 120 seconds.
                    Context.Database.CommandTimeout = 120;
                    // No entity is changed or saved in this method, so automatic change detection
                    // and save validation are switched off.
                    Context.Configuration.AutoDetectChangesEnabled = false;
                    Context.Configuration.ValidateOnSaveEnabled = false;
                    // OrderByDescending on a bool puts rows with IsSelected true ahead of false
                    // ones.
                    return await Context.Assets.Where(e => (e.AssetID == AssetID) && !e.IsRemoved && !e.IsPendingState && AuthrizeLocationList.Contains(e.LocationID)).ToIQueryableAssetViewModel(new List<int>(),IsItemsSelected, UserID,
                        CultureHelper.IsRighToLeft(), PhotoBasePath).OrderByDescending(e => e.IsSelected).ToListAsync();
                }
            }).Result;
        }

        /// <summary>
        /// Search overload for transfers: the row filter comes entirely from SearchAssetCriteria,
        /// called with HasGuadern, two false flags, this context and the user. No
        /// authorized-location list is built in this method.
        /// </summary>
        public static List<AssetTransferViewModel> getAssets(SearchViewModel Model, bool IsSelected, bool? HasGuadern, int? NewAssetSateID, int UserID)
        {
            // A second reference to the same SearchViewModel object, used inside the lambda.
            var SearchModel = Model;

            return Task.Run(async () =>
            {
                using (var Context = new AssetInspectorEntities())
                {
                    Context.Database.CommandTimeout = 120;
                    Context.Configuration.AutoDetectChangesEnabled = false;
                    Context.Configuration.ValidateOnSaveEnabled = false;
                    // Stays empty when no new state is given or the ID matches no state row, so
                    // the projection then receives an empty state name.
                    var AssetSate = string.Empty;
                    if (NewAssetSateID.HasValue)
                    {
                        // Runs synchronously on this context before the main query;
                        // SingleOrDefault throws if more than one state has this ID.
                        var State = Context.LTAssetStates.SingleOrDefault(e => e.AssetStateID == NewAssetSateID.Value);
                        if (State != null)
                        {
                            AssetSate = State.AssetState;
                        }
                    }
                    // The new state's ID and its looked-up name are both passed to the projection,
                    // together with the selected flag and the right-to-left setting.
                    return await Context.Assets.Where(SearchModel.SearchAssetCriteria(HasGuadern, false, false, Context, UserID))
                        .ToIQueryableAssetTransferViewModel(new List<int>(), IsSelected, NewAssetSateID, AssetSate, CultureHelper.IsRighToLeft()).OrderByDescending(e => e.IsSelected).ToListAsync();
                }
            }).Result;
        }

        /// <summary>
        /// Same as the search overload, but for a single asset ID, with the not-removed,
        /// not-pending and authorized-location filter instead of search criteria.
        /// </summary>
        public static List<AssetTransferViewModel> getAssets(int AssetID, bool IsItemsSelected, int? NewAssetSateID, int UserID)
        {
            List<int> AuthrizeLocationList = AuthorizationModel.GetAuthrizeLocationList(UserID);
            return Task.Run(async () =>
            {
                using (var Context = new AssetInspectorEntities())
                {
                    Context.Database.CommandTimeout = 120;
                    Context.Configuration.AutoDetectChangesEnabled = false;
                    Context.Configuration.ValidateOnSaveEnabled = false;
                    var AssetSate = string.Empty;
                    if (NewAssetSateID.HasValue)
                    {
                        var State = Context.LTAssetStates.SingleOrDefault(e => e.AssetStateID == NewAssetSateID.Value);
                        if (State != null)
                        {
                            AssetSate = State.AssetState;
                        }
                    }
                    return await Context.Assets.Where(e => (e.AssetID == AssetID) && !e.IsRemoved && !e.IsPendingState && AuthrizeLocationList.Contains(e.LocationID))
                        .ToIQueryableAssetTransferViewModel(new List<int>(), IsItemsSelected, NewAssetSateID, AssetSate, CultureHelper.IsRighToLeft())
                        .OrderByDescending(e => e.IsSelected).ToListAsync();
                }
            }).Result;
        }

        /// <summary>
        /// Loads every listed asset that is not removed, not pending and in an authorized location;
        /// an empty AssetIDList yields an empty result. Unlike the other overloads, the result is
        /// not reordered.
        /// </summary>
        public static List<AssetTransferViewModel> getAssets(List<int> AssetIDList, int? NewAssetSateID, bool? IsTrackable, int UserID)
        {
            List<int> AuthrizeLocationList = AuthorizationModel.GetAuthrizeLocationList(UserID);
            return Task.Run(async () =>
            {
                using (var Context = new AssetInspectorEntities())
                {
                    Context.Database.CommandTimeout = 120;
                    Context.Configuration.AutoDetectChangesEnabled = false;
                    Context.Configuration.ValidateOnSaveEnabled = false;
                    return await Context.Assets.Where(e => AssetIDList.Contains(e.AssetID) && !e.IsRemoved && !e.IsPendingState && AuthrizeLocationList.Contains(e.LocationID))
                       .ToIQueryableTransferAssetsViewModel(NewAssetSateID, IsTrackable).ToListAsync();
                }
            }).Result;
        }

        /// <summary>
        /// Async lookup of one asset for the user. It does not exclude removed or pending assets,
        /// unlike getAssets, and returns null when the asset is missing or outside the user's
        /// locations. The projection always gets true as its selection flag.
        /// </summary>
        public static async Task<AssetViewModel> getAsset(int AssetID, int UserID)
        {
            List<int> AuthrizeLocationList = AuthorizationModel.GetAuthrizeLocationList(UserID);
            using (var Context = new AssetInspectorEntities())
            {
                Context.Database.CommandTimeout = 120;
                Context.Configuration.AutoDetectChangesEnabled = false;
                Context.Configuration.ValidateOnSaveEnabled = false;

                return await Context.Assets.Where(e => (e.AssetID == AssetID) && AuthrizeLocationList.Contains(e.LocationID)).ToIQueryableAssetViewModel(new List<int>(), true, UserID,
                     CultureHelper.IsRighToLeft(), PhotoBasePath).SingleOrDefaultAsync();
            }
        }

        /// <summary>
        /// Loads the logged snapshot of an asset for one transaction. Authorization is checked
        /// against the LocationID stored in the log row, not the asset's current location. The
        /// result is null when no log row matches.
        /// </summary>
        public static AssetViewModel getAssetLog(int AssetID, int UserID, int AssetTransactionID)
        {
            List<int> AuthrizeLocationList = AuthorizationModel.GetAuthrizeLocationList(UserID);
            return Task.Run(async () =>
            {
                using (var Context = new AssetInspectorEntities())
                {
                    Context.Database.CommandTimeout = 120;
                    Context.Configuration.AutoDetectChangesEnabled = false;
                    Context.Configuration.ValidateOnSaveEnabled = false;
                    return await Context.AssetTransactionLogs.Where(e => (e.AssetID == AssetID) && (e.AssetTransactionID == AssetTransactionID) && AuthrizeLocationList.Contains(e.LocationID))
                        .ToIQueryableAssetViewModel(UserID, CultureHelper.IsRighToLeft()).SingleOrDefaultAsync();
                }
            }).Result;
        }



        /// <summary>
        /// Returns the asset's custom field values, one view model per AssetCustomFields row, with
        /// the field name taken from its configuration entry. This method leaves the context's
        /// timeout and tracking settings at their defaults.
        /// </summary>
        public static List<AssetCustomFieldViewModel> getAssetCustomFields(int AssetID)
        {
            return Task.Run(async () =>
            {
                using (var Context = new AssetInspectorEntities())
                {
                    // Projects into an anonymous type first, so the date is formatted in memory
                    // after ToListAsync; a format-string ToString cannot be translated to SQL by
                    // LINQ to Entities.
                    var fileds = await Context.AssetCustomFields.Where(a => a.AssetID == AssetID).Select(c => new
                    {
                        fieldName = c.LTAssetCustomConfiguration.FieldName,
                        DateValue = c.FieldValue_Date,
                        IntValue = c.FieldValue_String_Number,
                        StringValue = c.FieldValue_String,
                    }).ToListAsync();


                    List<AssetCustomFieldViewModel> list = new List<AssetCustomFieldViewModel>();
                    foreach (var field in fileds)
                    {
                        AssetCustomFieldViewModel temp = new AssetCustomFieldViewModel();
                        temp.FieldName = field.fieldName;
                        // A missing date becomes an empty string; a present one is formatted with
                        // the ResCommon.Dateformat resource pattern.
                        temp.FieldValue_Date = field.DateValue != null ? ((DateTime)field.DateValue).ToString(ResCommon.Dateformat) : "";
                        temp.FieldValue_String_Number = field.IntValue;
                        temp.FieldValue_String = field.StringValue;
                        list.Add(temp);
                    }

                    return list;
                }
            }).Result;
        }

        /// <summary>
        /// Returns the asset's current tags. Each tag's ID, type key and type ID are copied into
        /// both the original and the New fields, so an edit screen starts with both sets equal.
        /// TagTypeID is read through Value, so each row is expected to carry a tag type.
        /// </summary>
        public static List<AssetTagViewModel> getAssetTagsForAssetID(int AssetID)
        {
            using (var Context = new AssetInspectorEntities())
            {
                Context.Database.CommandTimeout = 120;
                Context.Configuration.AutoDetectChangesEnabled = false;
                Context.Configuration.ValidateOnSaveEnabled = false;
                return Context.AssetTags.Where(e => e.AssetID == AssetID).Select(tag => new AssetTagViewModel
                {
                    TagID = tag.TagID,
                    TagTypeKey = tag.LTRFIDTagType.TagType,
                    TagTypeID = tag.TagTypeID.Value,
                    AssetTagID = tag.AssetTagID,
                    NewTagID = tag.TagID,
                    NewTagTypeKey = tag.LTRFIDTagType.TagType,
                    NewTagTypeID = tag.TagTypeID.Value,
                    AssetID = tag.AssetID
                }).ToList();
            }
        }

        /// <summary>
        /// Same shape as getAssetTagsForAssetID, but read from the tag transaction log for one
        /// transaction; AssetTagID here holds the log row's AssetTagTransactionID.
        /// </summary>
        public static List<AssetTagViewModel> getAssetTagsLogForAssetID(int AssetID, int AssetTransactionID)
        {
            using (var Context = new AssetInspectorEntities())
            {
                return Context.AssetTagTransactionLogs.Where(e => e.AssetID == AssetID && e.AssetTransactionID == AssetTransactionID).Select(tag => new AssetTagViewModel
                {
                    TagID = tag.TagID,
                    TagTypeKey = tag.LTRFIDTagType.TagType,
                    TagTypeID = tag.TagTypeID,
                    AssetTagID = tag.AssetTagTransactionID,
                    NewTagID = tag.TagID,
                    NewTagTypeKey = tag.LTRFIDTagType.TagType,
                    NewTagTypeID = tag.TagTypeID,
                    AssetID = tag.AssetID
                }).ToList();
            }
        }

        public static List<AssetTagViewModel> getAssetTempTagsForAssetID(int FormID)
        {
            using (var Context = new AssetInspectorEntities())
            {
                Context.Database.CommandTimeout = 120;
                Context.Configuration.AutoDetectChangesEnabled = false;
                Context.Configuration.ValidateOnSaveEnabled = false;
                // Only the New fields are set, because these are pending edits for a form. The
                // type comes from AssetTypeID, and a new tag (no AssetTagID) reads as 0.
                return Context.AssetFormEditTags.Where(e => e.AssetFormID == FormID).Select(tag => new AssetTagViewModel
                {
                    NewTagID = tag.TagID,
                    NewTagTypeKey = tag.LTRFIDTagType.TagType,
                    NewTagTypeID = tag.AssetTypeID,
                    AssetTagID = tag.AssetTagID ?? 0
                }).ToList();
            }
        }


        /// <summary>
        /// Uses the caller's context and changes its timeout and tracking settings, which stay in
        /// effect for the caller afterwards. Contains becomes a substring LIKE match, so "12" also
        /// finds "A123". An asset with several matching tags appears once per tag.
        /// </summary>
        public static List<int> getAssetsTagList(AssetInspectorEntities Context, string TagID)
        {
            Context.Database.CommandTimeout = 120;
            Context.Configuration.AutoDetectChangesEnabled = false;
            Context.Configuration.ValidateOnSaveEnabled = false;
            return Context.AssetTags.Where(e => e.TagID.Contains(TagID)).Select(e => e.AssetID).ToList();
        }

        /// <summary>
        /// Returns an unexecuted query over the caller's context; it must be enumerated, or
        /// composed into another query, while that context is still open.
        /// </summary>
        public static IQueryable<int> getAssetIDs(int FormID, AssetInspectorEntities Context)
        {
            return Context.AssetTransactionLogs.Where(e => e.GurdianShipFormID == FormID).Select(e => e.AssetID);
        }

        /// <summary>
        /// Lists the asset's attachments; AddedBy and AddedDate come from the attachment's
        /// SystemTransaction and its user account, which EF resolves with joins in the same query.
        /// </summary>
        public static async Task<List<AssetAttachmentViewModel>> getAssetAttachment(int AssetID)
        {
            using (var Context = new AssetInspectorEntities())
            {
                Context.Database.CommandTimeout = 120;
                Context.Configuration.AutoDetectChangesEnabled = false;
                Context.Configuration.ValidateOnSaveEnabled = false;
                return await Context.AssetAttachments.Where(e => e.AssetID == AssetID).Select(tag => new AssetAttachmentViewModel
                {
                    AttachmentID = tag.AssetAttachmentID,
                    AttachmentName = tag.AttachmentFileName,
                    AttachmentPath = tag.AttachmentFilePath,
                    AddedBy = tag.SystemTransaction.UserAccount.UserName,
                    AddedDate = tag.SystemTransaction.TransactionDate
                }).ToListAsync();
            }
        }

        /// <summary>
        /// Loads one attachment by ID in the same shape as getAssetAttachment; null when no row
        /// matches.
        /// </summary>
        public static async Task<AssetAttachmentViewModel> getAttachment(int AttachmentID)
        {
            using (var Context = new AssetInspectorEntities())
            {
                Context.Database.CommandTimeout = 120;
                Context.Configuration.AutoDetectChangesEnabled = false;
                Context.Configuration.ValidateOnSaveEnabled = false;
                return await Context.AssetAttachments.Where(e => e.AssetAttachmentID == AttachmentID).Select(tag => new AssetAttachmentViewModel
                {
                    AttachmentID = tag.AssetAttachmentID,
                    AttachmentName = tag.AttachmentFileName,
                    AttachmentPath = tag.AttachmentFilePath,
                    AddedBy = tag.SystemTransaction.UserAccount.UserName,
                    AddedDate = tag.SystemTransaction.TransactionDate
                }).SingleOrDefaultAsync();
            }
        }

        /// <summary>
        /// Loads every asset with no removed, pending or location filter, with the warehouse, area
        /// and bin names from its WarehouseStatusLog in English and Arabic side by side. In this
        /// SQL projection a missing warehouse log or bin yields null names rather than an
        /// exception.
        /// </summary>
        public static async Task<List<FullAssetViewModel>> getFullAssets()
        {
            using (var context = new AssetInspectorEntities())
            {
                context.Database.CommandTimeout = 120;
                context.Configuration.AutoDetectChangesEnabled = false;
                context.Configuration.ValidateOnSaveEnabled = false;
                return await context.Assets.Select(asset => new FullAssetViewModel
                {
                    AssetID = asset.AssetID,
                    AssetName = asset.AssetName,
                    AssetCode = asset.AssetCode,
                    WarehouseName = asset.WarehouseStatusLog.Warehouse.WarehouseName,
                    AreaName = asset.WarehouseStatusLog.BinLocation.Area.AreaName,
                    BinLocationName = asset.WarehouseStatusLog.BinLocation.BinName,

                    WarehouseArabicName = asset.WarehouseStatusLog.Warehouse.W_ArabicName,
                    AreaArabicName = asset.WarehouseStatusLog.BinLocation.Area.A_ArabicName,
                    BinLocationArabicName = asset.WarehouseStatusLog.BinLocation.B_ArabicName,

                }).ToListAsync();
            }
        }
        #endregion
    }
}
