/*
 * Writes and updates the per-asset item rows attached to an asset form, and reads lists of forms
 * for display. The add and update methods take a context owned by the caller and call
 * SaveChangesAsync themselves, so each call also commits any other changes that context is already
 * tracking. The update methods stamp an existing item with the id of a newly recorded asset
 * transaction. The list methods open their own short-lived context, and on any error they log it
 * and return null rather than an empty list.
 */
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;

using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
 
namespace AssetInspector.Logic.Model
{

    public static partial class AssetFormModel
    {
        #region  AssetForm
        #region gurdianShip and trans Form
        /// <summary>
        /// Creates one alarm-role item per asset in FormTempAssetList. Every item copies the same
        /// alarm, siren, sensitivity and zone settings from EditForm and is linked to
        /// _AssetForm.FormID. Nothing is written until one SaveChangesAsync at the end, so all the
        /// items are saved in a single call.
        /// </summary>
        public static async Task AddItemsToAssetRoleForm(AssetInspectorEntities Context, List<AssetTransferViewModel> FormTempAssetList, AssetAlarmRoleViewModel EditForm, AssetForm _AssetForm)
        {
            // This stays a deferred sequence of ids. Inside the next query, Contains is turned
            // into a set test on AssetID, so the logs for all listed assets come back in one round
            // trip instead of one query per asset.
            var AssetListID = FormTempAssetList.Select(e => e.AssetID);
            var assetTransactionList = Context.AssetTransactionLogs.Where(e => AssetListID.Contains(e.AssetID)).ToList();
            foreach (var item in FormTempAssetList)
            {
                var _AssetFormAlarmRoleItem = new AssetFormAlarmRoleItem
                {
                    AlarmIFGatePass = EditForm.AlarmIFGatePass,
                    AlarmIFLost = EditForm.AlarmIFLost,
                    AlarmIFMotion = EditForm.AlarmIFMotion,
                    AlarmIFNearstReaderChange = EditForm.AlarmIFNearstReaderChange,
                    AlarmIFNotDetected = EditForm.AlarmIFNotDetected,
                    AlarmIFPanic = EditForm.AlarmIFPanic,
                    AlarmIFRoomLocatorChange = EditForm.AlarmIFRoomLocatorChange,
                    AlarmIFTamper = EditForm.AlarmIFTamper,
                    AlarmIFUnAuthZonePass = EditForm.AlarmIFUnAuthZonePass,
                    AlarmIFUnCovered = EditForm.AlarmIFUnCovered,
                    AlarmIFZoneChange = EditForm.AlarmIFZoneChange,
                    AssetFormID = _AssetForm.FormID,
                    AssetID = item.AssetID,
                    GeofencingZoneID = EditForm.ZoneID,
                    NearstReaderChangeSensitivety = EditForm.NearstReaderChangeSensitivety,
                    NumberToBeSureForNearstReader = EditForm.NumberToBeSureForNearstReader,
                    ReadingGateSensitivety = EditForm.ReadingGateSensitivety,
                    RepeatAlarmIFGatePass = EditForm.RepeatAlarmIFGatePass,
                    RepeatAlarmIFNearstReaderChange = EditForm.RepeatAlarmIFNearstReaderChange,
                    RepeatAlarmIFRoomLocatorChange = EditForm.RepeatAlarmIFRoomLocatorChange,
                    RepeatAlarmIFUnAuthZonePass = EditForm.RepeatAlarmIFUnAuthZonePass,
                    RepeatAlarmIFZoneChange = EditForm.RepeatAlarmIFZoneChange,
                    SirenOnGate = EditForm.SirenOnGate,
                    SirenOnLocationChange = EditForm.SirenOnLocationChange,
                    SirenOnLost = EditForm.SirenOnLost,
                    SirenOnMotion = EditForm.SirenOnMotion,
                    SirenOnNotDetected = EditForm.SirenOnNotDetected,
                    SirenOnPanic = EditForm.SirenOnPanic,
                    SirenOnTamper = EditForm.SirenOnTamper,
                    SirenOnUnAuthZone = EditForm.SirenOnUnAuthZone,
                    SirenOnZoneChange = EditForm.SirenOnZoneChange,
                    TimeToMotion = EditForm.TimeToMotion,
                    AssetTransactionID = assetTransactionList.Where(e => e.AssetID == item.AssetID).Max(e => e.AssetTransactionID)
                };
                Context.AssetFormAlarmRoleItems.Add(_AssetFormAlarmRoleItem);
            }

            await Context.SaveChangesAsync();

        }
        /// <summary>
        /// Finds the one transfer item for this asset on this form and points it at
        /// AssetTransaction. The item is expected to exist already. If more than one row matches,
        /// SingleOrDefaultAsync throws.
        /// </summary>
        public static async Task UpdateAssetFormTransferItems(AssetInspectorEntities Context, AssetForm _AssetForm, Asset asset, AssetTransactionLog AssetTransaction)
        {
            var AssetFormTransferItem = await Context.AssetFormTransferItems.SingleOrDefaultAsync(e => e.AssetID == asset.AssetID && e.AssetTransferFormID == _AssetForm.FormID);
            AssetFormTransferItem.AssetTransactionID = AssetTransaction.AssetTransactionID;
            await Context.SaveChangesAsync();
        }
        /// <summary>
        /// Does the same as the transfer update, for guardianship items keyed by GurdianshipFormID.
        /// The lookup here is synchronous and only the save is awaited.
        /// </summary>
        public static async Task UpdateAssetFormGurdianshipItems(AssetInspectorEntities Context, AssetForm _AssetForm, Asset asset, AssetTransactionLog AssetTransaction)
        {
            var AssetGurdianshipTransferItem = Context.AssetFormGurdianshipItems.SingleOrDefault(e => e.AssetID == asset.AssetID && e.GurdianshipFormID == _AssetForm.FormID);
            AssetGurdianshipTransferItem.AssetTransactionID = AssetTransaction.AssetTransactionID;
            await Context.SaveChangesAsync();
        }
        /// <summary>
        /// Does the same for edit-asset items, which are matched on AssetFormID and AssetID.
        /// </summary>
        public static async Task UpdateAssetEditFormItems(AssetInspectorEntities Context, AssetForm _AssetForm, Asset asset, AssetTransactionLog AssetTransaction)
        {
            var AssetEditItem = Context.AssetFormEditAssetItems.SingleOrDefault(e => e.AssetID == asset.AssetID && e.AssetFormID == _AssetForm.FormID);
            AssetEditItem.AssetTransactionID = AssetTransaction.AssetTransactionID;
            await Context.SaveChangesAsync();
        }
        #endregion
        /// <summary>
        /// Does the same for warehouse return items, which are matched on FormID and AssetID.
        /// </summary>
        public static async Task UpdateAssetFormReturnItems(AssetInspectorEntities Context, AssetForm _AssetForm, Asset asset, AssetTransactionLog AssetTransaction)
        {
            var IssueItem = await Context.WarehousReturnFormItems.SingleOrDefaultAsync(e => e.AssetID == asset.AssetID && e.FormID == _AssetForm.FormID);
            IssueItem.AssetTransactionID = AssetTransaction.AssetTransactionID;
            await Context.SaveChangesAsync();
        }

        /// <summary>
        /// Returns at most MaxRecord forms that are not deleted, newest FormDate first. The query,
        /// including the projection by ToProcessedAssetFormViewModel, runs when ToListAsync
        /// executes inside the using block. The context is disposed only after the results are
        /// loaded.
        /// </summary>
        public static async Task<List<ProcessedAssetFormViewModel>> GetAssetFormList(int MaxRecord, int UserID, string UserName, string EncryptedKey)
        {
            try
            {
                using (var Context = new AssetInspectorEntities())
                {
                    return await Context.AssetForms.Where(e => e.IsDeleted == false).OrderByDescending(e => e.FormDate).Take(MaxRecord).ToProcessedAssetFormViewModel(UserID, EncryptedKey).ToListAsync();
                }

            }
            catch (Exception ex)
            {
                // Logs the exception under the class and method name and records a fixed Arabic
                // error message for UserName. The caller gets null and must check for it.
                Operation.AddSystemBug(ex, "AssetFormModel." + System.Reflection.MethodBase.GetCurrentMethod().Name, "AssetInspector.Logic", "System");
                Operation.AddSystemTransaction("لم يتم تحميل البيانات بنجاح", UserName, TransactionType.Error);
                return null;
            }
        }
        /// <summary>
        /// Lists forms that are not deleted and have FormProcessStateID 3. Every row has the same
        /// state, so the ThenBy decides the order: oldest FormDate first, capped at MaxRecord.
        /// </summary>
        public static async Task<List<ProcessedAssetFormViewModel>> GetPendingAssetFormList(int MaxRecord, int UserID, string UserName, string EncryptedKey)
        {
            try
            {
                using (var Context = new AssetInspectorEntities())
                {
                    return await Context.AssetForms.Where(e => e.IsDeleted == false && e.FormProcessStateID == 3).OrderByDescending(e => e.FormProcessStateID).ThenBy(e => e.FormDate).Take(MaxRecord).ToProcessedAssetFormViewModel(UserID, EncryptedKey).ToListAsync();
                }

            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "AssetFormModel." + System.Reflection.MethodBase.GetCurrentMethod().Name, "AssetInspector.Logic", "System");
                Operation.AddSystemTransaction("لم يتم تحميل البيانات بنجاح", UserName, TransactionType.Error);
                return null;
            }
        }

        /// <summary>
        /// Uses the same filter and order as GetPendingAssetFormList, but keeps only forms whose
        /// AddSystemTransaction was made by UserID. The parameters put UserName before UserID, the
        /// reverse of the other list methods, so positional callers must match this order.
        /// </summary>
        public static async Task<List<ProcessedAssetFormViewModel>> GetMyPendingAssetFormList(int MaxRecord, string UserName, int UserID, string EncryptedKey)
        {
            try
            {
                using (var Context = new AssetInspectorEntities())
                {
                    // The filter reads the AddSystemTransaction navigation property inside the
                    // query, so the user check runs in the database rather than in memory.
                    return await Context.AssetForms.Where(e => e.IsDeleted == false && e.FormProcessStateID == 3 && e.AddSystemTransaction.TransactionByUserID == UserID).OrderByDescending(e => e.FormProcessStateID).ThenBy(e => e.FormDate).Take(MaxRecord).ToProcessedAssetFormViewModel(UserID, EncryptedKey).ToListAsync();
                }

            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, "AssetFormModel." + System.Reflection.MethodBase.GetCurrentMethod().Name, "AssetInspector.Logic", "System");
                Operation.AddSystemTransaction("لم يتم تحميل البيانات بنجاح", UserName, TransactionType.Error);
                return null;
            }
        }

        #region maintenance form
        /// <summary>
        /// Adds one schedule row per entry in UserScheuleList, carrying its day, time range and
        /// user, all tied to _AssetForm.FormID. The rows are saved in one SaveChangesAsync call.
        /// With an empty list, nothing new is added before the save.
        /// </summary>
        public static async Task AddItemsToUserScheuleForm(AssetInspectorEntities Context, List<UseScheuleViewModel> UserScheuleList, AssetForm _AssetForm)
        {
            UserScheuleList.ForEach(item =>
            {
                var UserScheuleItems = new AssetFormUserScheule
                {
                    AssetFormID = _AssetForm.FormID,
                    DayID = item.DayID,
                    FromTime = item.FromTime,
                    ToTime = item.ToTime,
                    UserID = item.UserID
                };
                Context.AssetFormUserScheules.Add(UserScheuleItems);
            });

            await Context.SaveChangesAsync();

        }
        #endregion
    }


    #endregion
}
