/*
 * Creates asset forms of several kinds and records the assets each form covers, all through one
 * Entity Framework context passed in by the caller. The two Create methods build the form header,
 * with either a warehouse or an audit-session child row, save it, and then write a form log. The
 * AddItemsTo methods then take the saved form's FormID and insert item rows for transfer,
 * guardianship, edit, return-receive and warehouse-return forms. UpdateAssetForm changes an
 * existing form's title, state and notes, clears UpdatedDate on linked user reports, and logs the
 * change. The caller must create and save the form before adding items, because each item row
 * stores its FormID.
 */
using AssetInspector.DB;
using AssetInspector.DB.Extension;
using AssetInspector.Logic.ViewModel;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using Z.EntityFramework.Plus;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetFormModel
    {      
        /// <summary>
        /// Builds a warehouse-type AssetForm from the edit view model, attaches its WarehouseForm
        /// row, saves both, then adds and saves a log entry for the form. The view model's
        /// WarehouseManagerID and WarehouseShreafID must both have values, because .Value is read
        /// on each of these nullable fields.
        /// </summary>
        public static AssetForm CreateWarehouseForm(AssetInspectorEntities Context , string UserName , int _AssetProcessedReason , FormProcessState _FormProcessState,
            ProcessTypeID _FormProcessType , AssetEditFormViewModel _AssetEditFormViewModel , string Title , string URL , int? TempProcessID)
        {
            // The form code is one more than the highest existing FormID, or 1 when the table is
            // empty. It is left-padded to eight digits. For example, a highest FormID of 41 gives
            // "00000042".
            var formCode = 1;
            if (Context.AssetForms.Count() > 0)
                formCode = Context.AssetForms.Max(e => e.FormID) + 1;

            // The title falls back to Title when the view model's title is null or "". A
            // LocationID of 0 is stored as a null location. SignsIDs are comma-joined, so [3,7]
            // becomes "3,7", and a null list gives "". NewEmployeeID falls back to OldEmployeeID
            // when no new guardian is given. NewEmployeeDepartmentID falls back to
            // OldGurdianshipDepID only when OldEmployeeID is set, and is null otherwise. The
            // processing user is looked up by user name only for the OnRequest and OnProcess
            // states, and stays null for every other state. The add transaction is written first,
            // with a fixed Arabic prefix before Title, and its ID is read through .Value.
            var _AssetForm = new AssetForm
            {
                FormCode = formCode.ToString().PadLeft(8, '0'),
                FormProcessReasonID = _AssetProcessedReason,
                FormProcessStateID = (int)_FormProcessState,
                FormProcessTypeID = (int)_FormProcessType,
                FormTitle = _AssetEditFormViewModel.FormTitle == "" || _AssetEditFormViewModel.FormTitle == null ? Title : _AssetEditFormViewModel.FormTitle,                
                FormDate = _AssetEditFormViewModel.FormDate,
                FormAssetCount = _AssetEditFormViewModel.AssetCount,
                OldEmployeeID = _AssetEditFormViewModel.OldEmployeeID == null ? null : _AssetEditFormViewModel.OldEmployeeID,
                OldEmployeeDepartmentID = _AssetEditFormViewModel.OldGurdianshipDepID == null ? null : _AssetEditFormViewModel.OldGurdianshipDepID,
                NewEmployeeID = _AssetEditFormViewModel.NewGurdianshipID == null ? (_AssetEditFormViewModel.OldEmployeeID == null ? null : _AssetEditFormViewModel.OldEmployeeID) : _AssetEditFormViewModel.NewGurdianshipID,
                NewEmployeeDepartmentID = _AssetEditFormViewModel.NewGurdianshipDepID == null ? (_AssetEditFormViewModel.OldEmployeeID == null ? null : _AssetEditFormViewModel.OldGurdianshipDepID) : _AssetEditFormViewModel.NewGurdianshipDepID,
                RequestProcessLocationID = _AssetEditFormViewModel.LocationID == 0 ? null : new int?(_AssetEditFormViewModel.LocationID),
                FormRefrenceNo = _AssetEditFormViewModel.FormCode,
                FormSigns = (_AssetEditFormViewModel.SignsIDs != null ? string.Join(",", _AssetEditFormViewModel.SignsIDs) : ""),
                TempProcessID = TempProcessID,
                FormReportURL = URL,
                Notes = _AssetEditFormViewModel.Notes,
                FormProcessedByUserID = (_FormProcessState == FormProcessState.OnRequest || _FormProcessState == FormProcessState.OnProcess) ? Context.UserAccounts.Where(e => e.UserName == UserName).SingleOrDefault().UserID : (int?)null,

                AddTransactionID = Operation.AddSystemTransaction(Context , "تم إضافة " + Title , UserName , TransactionType.Insert).Value ,
            };

            // The warehouse row is attached to the form object, so the same Add and SaveChanges
            // below insert it together with the form.
            _AssetForm.WarehouseForm = new WarehouseForm
            {
                WarehouseLocationID = _AssetEditFormViewModel.LocationID,
                WarehouseManagerID = _AssetEditFormViewModel.WarehouseManagerID.Value,
                WarehousesSheriffID = _AssetEditFormViewModel.WarehouseShreafID.Value,
            };

            // The entity returned by Add replaces the local variable, and that is the instance
            // returned to the caller.
            _AssetForm = Context.AssetForms.Add(_AssetForm);
                                 
            Context.SaveChanges();
            // The log is built from the form only after the first save has written it. A second
            // save then persists the log.
            Context.AssetFormLogs.Add(_AssetForm.ToAssetLog());
            Context.SaveChanges();
            return _AssetForm;
        }

        /// <summary>
        /// Builds an audit-type AssetForm together with its AssetFormAuditSession, saves them, then
        /// adds and saves a log entry. It follows the same code, title, location, signs, user and
        /// transaction rules as CreateWarehouseForm. The asset count always starts at 0, and the
        /// session is nested in the form, so one save inserts both.
        /// </summary>
        public static AssetForm CreateAuditingForm(AssetInspectorEntities Context, string UserName,
            int _AssetProcessedReason, FormProcessState _FormProcessState,
            ProcessTypeID _FormProcessType, AuditingCycleViewModel _AuditingCycleViewModel, string Title, string URL, int? TempProcessID)
        {
            var formCode = 1;
            if (Context.AssetForms.Count() > 0)
                formCode = Context.AssetForms.Max(e => e.FormID) + 1;

            var _AssetForm = new AssetForm
            {
                FormCode = formCode.ToString().PadLeft(8, '0'),
                FormProcessReasonID = _AssetProcessedReason,
                FormProcessStateID = (int)_FormProcessState,
                FormProcessTypeID = (int)_FormProcessType,
                FormTitle = _AuditingCycleViewModel.FormTitle == "" || _AuditingCycleViewModel.FormTitle == null ? Title : _AuditingCycleViewModel.FormTitle,
                FormDate = _AuditingCycleViewModel.FormDate,
                FormAssetCount = 0,
                RequestProcessLocationID = _AuditingCycleViewModel.AuditLocationID == 0 ? null : new int?(_AuditingCycleViewModel.AuditLocationID),
                FormRefrenceNo = _AuditingCycleViewModel.RefrenceNo,
                FormSigns = (_AuditingCycleViewModel.SignsIDs != null ? string.Join(",", _AuditingCycleViewModel.SignsIDs) : ""),
                TempProcessID = TempProcessID,            
                FormReportURL = URL,
                Notes = _AuditingCycleViewModel.Notes,
                FormProcessedByUserID = (_FormProcessState == FormProcessState.OnRequest || _FormProcessState == FormProcessState.OnProcess) ? Context.UserAccounts.Where(e => e.UserName == UserName).SingleOrDefault().UserID : (int?)null,

                AddTransactionID = Operation.AddSystemTransaction(Context, "تم إضافة " + Title, UserName, TransactionType.Insert).Value,
                AssetFormAuditSession = new AssetFormAuditSession
                {
                    SessionName = _AuditingCycleViewModel.AuditSessionName,
                    AuditLocationID = _AuditingCycleViewModel.AuditLocationID,
                    AuditSessionTypeID = _AuditingCycleViewModel.AuditTypeID,
                    AuditStatusID = _AuditingCycleViewModel.AuditStatusID,
                    StartDate = _AuditingCycleViewModel.StartDate
                }
            };

            // Add tracks the form and its nested audit session at once. The first SaveChanges
            // inserts both rows.
            _AssetForm = Context.AssetForms.Add(_AssetForm);

            Context.SaveChanges();
            // The log is added only after the form has been saved, and the second save writes it.
            Context.AssetFormLogs.Add(_AssetForm.ToAssetLog());
            Context.SaveChanges();
            return _AssetForm;
        }

        /// <summary>
        /// Loads a non-deleted form by FormID and overwrites its title, state and notes. It sets
        /// the processing user from UserName and records an update transaction. FormID must match a
        /// non-deleted form and UserName must match an account, because both lookups are
        /// dereferenced directly.
        /// </summary>
        public static async Task<AssetForm> UpdateAssetForm(AssetInspectorEntities Context , int FormID , string Title , string TransactionTitle , 
            string Notes, string UserName , int _FormProcessStateID)
        {
            var _AssetForm = await Context.AssetForms.Where(e => !e.IsDeleted && e.FormID == FormID).SingleOrDefaultAsync();
            _AssetForm.FormTitle = Title;
            _AssetForm.FormProcessStateID = _FormProcessStateID;
            _AssetForm.Notes = Notes;
            _AssetForm.FormProcessedByUserID = (await Context.UserAccounts.SingleOrDefaultAsync(e => e.UserName == UserName)).UserID;
            _AssetForm.UpdateTransactionID = Operation.AddSystemTransaction(Context , TransactionTitle, UserName ,TransactionType.Update).Value;              

            // Z.EntityFramework.Plus UpdateAsync runs a batch UPDATE in the database right away.
            // It sets UpdatedDate to null on every UserAssetReport linked to this form, without
            // waiting for SaveChangesAsync and without loading the rows.
            var _AssetToRemove = await Context.UserAssetReports.Where(e => e.FormID.HasValue && e.FormID == _AssetForm.FormID).UpdateAsync(t2 => new UserAssetReport { UpdatedDate = null });

            // One SaveChangesAsync persists both the form changes made above and the new log row.
            Context.AssetFormLogs.Add(_AssetForm.ToAssetLog());
            await Context.SaveChangesAsync();
            return _AssetForm;
        }

        /// <summary>
        /// Adds one AssetFormTransferItem per view model to the given form. The item's current
        /// location and state become its From and Old values, and NewLocationID and NewAssetStateID
        /// become its To and New values. All items are written in a single SaveChangesAsync, so an
        /// empty list saves nothing new.
        /// </summary>
        public static async Task AddItemsToAssetTransferForm(AssetInspectorEntities Context , List<AssetTransferViewModel> FormTempAssetList , AssetForm _AssetForm)
        {
            FormTempAssetList.ForEach(item =>
            {
                var newAsset = new AssetFormTransferItem
                {
                    AssetTransferFormID = _AssetForm.FormID,
                    FromLocationID = item.LocationID,
                    NewAssetStateID = item.NewAssetStateID,
                    ToLocationID = item.NewLocationID,                    
                    AssetID = item.AssetID,
                    OldAssetStateID = item.AssetStateID,
                    ProcessID = item.ProcessID,
                };

                Context.AssetFormTransferItems.Add(newAsset);

            });

            await Context.SaveChangesAsync();
        }

        /// <summary>
        /// Inserts the guardianship items with raw SQL, one statement and round trip per item.
        /// These rows go straight to the database and bypass the change tracker, so no SaveChanges
        /// is needed and the context does not see them as tracked entities.
        /// </summary>
        public static async Task AddItemsToAssetGurdianshipForm(AssetInspectorEntities Context, List<AssetTransferViewModel> FormTempAssetList, AssetForm _AssetForm)
        {
            foreach (var item in FormTempAssetList)
            {
                // The ProcessID column appears in the insert only when the item has one. Otherwise
                // the column is left out of the statement.
                if (item.ProcessID.HasValue)
                {
                    var query = "INSERT INTO AssetFormGurdianshipItem (AssetID,NewStateStateID,OldAssetStateID,GurdianshipFormID,ProcessID) \r\n                      VALUES ({0},{1},{2},{3},{4}) ";
                    // The {0}..{4} placeholders are passed to ExecuteSqlCommandAsync as
                    // parameters, in the same order as the column list.
                    await Context.Database.ExecuteSqlCommandAsync(query, item.AssetID, item.NewAssetStateID, item.AssetStateID, _AssetForm.FormID, item.ProcessID.Value);
                }
                else
                {
                    var query = "INSERT INTO AssetFormGurdianshipItem (AssetID,NewStateStateID,OldAssetStateID,GurdianshipFormID) \r\n                      VALUES ({0},{1},{2},{3}) ";
                    await Context.Database.ExecuteSqlCommandAsync(query, item.AssetID, item.NewAssetStateID, item.AssetStateID, _AssetForm.FormID);
                }

            }

        }

        /// <summary>
        /// Builds one AssetFormEditAssetItem per view model by comparing it with the asset's
        /// current database row. Tag rows for the form are added as well, and everything is saved
        /// in one SaveChangesAsync.
        /// </summary>
        public static async Task AddItemsToAssetEditForm(AssetInspectorEntities Context, List<AssetTransferViewModel> FormTempAssetList, AssetForm _AssetForm, AssetEditFormViewModel _EditForm, List<AssetTagViewModel> TagList)
        {            
            FormTempAssetList.ForEach(item =>
            {
                // Each asset is loaded separately and synchronously inside the loop. AssetID must
                // exist, because its fields are read without a null check.
                var com = Context.Assets.SingleOrDefault(e => e.AssetID == item.AssetID);
                // For class, color, plan, state, unit and plan start date, a value equal to the
                // asset's current one is stored as null, so only actual changes are recorded. For
                // example, a current class of 5 with NewClassID 5 stores null, while NewClassID 8
                // stores 8. Prices, quantities, the group code, the reference number, the serial
                // number and the flags are copied as given. The asset name is copied from the
                // current row.
                var newAsset = new AssetFormEditAssetItem
                {
                    AssetID = com.AssetID,
                    NewAssetName = com.AssetName,
                    NewClassID = com.AssetClassID == item.NewClassID ? null : item.NewClassID,
                    NewColorID = com.ColorID == item.NewColorID ? null : item.NewColorID,
                    NewPlanID = com.MaintancePlanID == item.NewMaintancePlanID ? null : item.NewMaintancePlanID,
                    NewPrice = item.NewPrice,
                    NewExtraUnitCost = item.NewExtraUnitCost,
                    NewCostPrice = item.NewCostPrice,
                    NewProfitUnitAmount = item.NewProfitUnitAmount,
                    NewSalePrice = item.NewSalePrice,
                    NewWeightUnitID = item.NewWeightUnitID,              
                    NewAssetGroupCode = item.NewAssetGroupCode,
                    NewQuanitiy = item.NewQuantity,
                    NewReferenceNo = item.NewRefNo,
                    NewSerialNo = item.ManufactureSN,             
                    NewStateID = com.AssetStateID == item.NewAssetStateID ? null : (int?)item.NewAssetStateID,
                    NewUnitID = com.AssetUnit == item.AssetUnitID ? null : (int?)item.AssetUnitID,
                    AssetFormID = _AssetForm.FormID,
                    IsContainerNew = item.IsContainerNew,
                    IsDepreciableNew = item.IsDepreciableNew,
                    IsTrackableNew = item.IsTrackableNew,
                    PlanStartDate = com.StartMaintancePlanDate == item.NewStartMaintancePlanDate? null : item.NewStartMaintancePlanDate,
                };

                Context.AssetFormEditAssetItems.Add(newAsset);
            });

            // Tags are added only for a non-empty list. An AssetTagID of 0 is stored as null.
            if(TagList != null && TagList.Count > 0)
            {
                TagList.ForEach(tag => {

                    var newTag = new AssetFormEditTag
                    {
                        TagID = tag.NewTagID,
                        AssetFormID = _AssetForm.FormID,
                        AssetTagID = tag.AssetTagID == 0 ? (int?)null : tag.AssetTagID,
                        AssetTypeID = tag.NewTagTypeID,
                        TID = tag.NewTID
                    };

                    Context.AssetFormEditTags.Add(newTag);
                });
            }

            await Context.SaveChangesAsync();

        }
        
        /// <summary>
        /// Applies one set of edit values from _EditForm to every asset in AssetIDList. All the
        /// assets are loaded with a single query, so an ID with no matching asset produces no item.
        /// </summary>
        public static async Task AddItemsToAssetEditForm(AssetInspectorEntities Context, List<int> AssetIDList, AssetForm _AssetForm, AssetEditFormViewModel _EditForm, List<AssetTagViewModel> TagList)
        {
            // For class and color, a value of 0 or a value equal to the asset's current one is
            // stored as null. NewPlanID and NewStateID are null when the form gives no value or
            // when the value matches the asset. A CurrentPrice of 0 is stored as a null price. For
            // example, ClassID 0 leaves every asset's class unchanged.
            var transformItemList = (await Context.Assets.Where(e => AssetIDList.Contains(e.AssetID)).ToListAsync()).Select(Asset =>
            {
                var newAsset = new AssetFormEditAssetItem
                {

                    AssetID = Asset.AssetID,                       
                    NewClassID = Asset.AssetClassID == _EditForm.ClassID || _EditForm.ClassID == 0 ? null : new int?(_EditForm.ClassID),
                    NewColorID = Asset.ColorID == _EditForm.ColorID || _EditForm.ColorID == 0 ? null : _EditForm.ColorID,
                    NewPlanID = !_EditForm.MaintancePlanID.HasValue || Asset.MaintancePlanID == _EditForm.MaintancePlanID ? null : _EditForm.MaintancePlanID,
                    NewPrice = _EditForm.CurrentPrice == 0 ? null : _EditForm.CurrentPrice,
                    NewExtraUnitCost = _EditForm.NewExtraUnitCost,
                    NewCostPrice = _EditForm.CostPrice,
                    NewProfitUnitAmount = _EditForm.NewProfitUnitAmount,
                    NewSalePrice = _EditForm.SalePrice,
                    NewWeightUnitID = _EditForm.WeightUnitID,
                    NewWeight = _EditForm.NewWeight,
                    NewAssetGroupCode = _EditForm.AssetGroupCode,
                    NewQuanitiy = _EditForm.NewQuanitiy,
                    NewReferenceNo = _EditForm.RefrenceNo,
                    NewSerialNo = _EditForm.ManufactureSN,

                    NewStateID = !_EditForm.AssetStateID.HasValue || Asset.AssetStateID == _EditForm.AssetStateID.Value ? null :  new int?(_EditForm.AssetStateID.Value),
                    NewUnitID = Asset.AssetUnit == _EditForm.AssetUnitID ? null : _EditForm.AssetUnitID,

                    AssetPhoto = string.IsNullOrEmpty(_EditForm.NewAssetPhoto) || _EditForm.DeleteImage ? null : _EditForm.NewAssetPhoto,
                    RemoveAssetPhoto = _EditForm.DeleteImage,
                    IsContainerNew = _EditForm.IsContainer,
                    IsDepreciableNew = _EditForm.IsDepreciable,
                    IsTrackableNew = _EditForm.IsTrackable,
                    PlanStartDate = _EditForm.StartMaintancePlanDate,
                    AssetFormID = _AssetForm.FormID,
                };
                return newAsset;

            }).ToList();

            Context.AssetFormEditAssetItems.AddRange(transformItemList);

            // Tags are handled as in the other overload: only for a non-empty list, with an
            // AssetTagID of 0 stored as null.
            if (TagList != null && TagList.Count > 0)
            {
                TagList.ForEach(tag =>
                {

                    var newTag = new AssetFormEditTag
                    {
                        TagID = tag.NewTagID,
                        AssetFormID = _AssetForm.FormID,
                        AssetTagID = tag.AssetTagID == 0 ? (int?)null : tag.AssetTagID,
                        AssetTypeID = tag.NewTagTypeID,
                        TID = tag.NewTID
                    };

                    Context.AssetFormEditTags.Add(newTag);
                });
            }
            await Context.SaveChangesAsync();

        }

        /// <summary>
        /// Adds return-receive items that link each asset to the given transfer form, recording the
        /// reason and the new FormID. Each asset must appear on the transfer form and be in a
        /// pending state.
        /// </summary>
        public static async Task AddItemsToAssetReturnReciveForm(AssetInspectorEntities Context, List<int> AssetIDList, int assetFormTransfareID, string reason, int FormID)
        {
            AssetIDList.ForEach(item =>
            {
                // A failing check throws before SaveChangesAsync is reached, so this call saves
                // none of its items.
                if (!Context.AssetFormTransferItems.Any(e => e.AssetTransferFormID == assetFormTransfareID && e.AssetID == item && e.Asset.IsPendingState ))
                {
                    throw new Exception("Asset Not in Transfare Form Or not in Pendding state");
                }

                // The asset row is loaded only to copy its AssetID into the new item.
                var Asset = Context.Assets.SingleOrDefault(e => e.AssetID == item);            


                var newAsset = new AssetFormReturnRecieverItem
                {
                    AssetID = Asset.AssetID,
                    AssetFormID = FormID,
                    AssetFormTransfareID = assetFormTransfareID,
                    Reason = reason
                };

                Context.AssetFormReturnRecieverItems.Add(newAsset);
            });
                        
            await Context.SaveChangesAsync();

        }

        /// <summary>
        /// Adds one WarehousReturnFormItem per view model, recording the asset, its current state
        /// and the location it is returned from. All items are written in one SaveChangesAsync at
        /// the end.
        /// </summary>
        public static async Task AddItemsToReturnAssetForm(AssetInspectorEntities Context, List<AssetTransferViewModel> FormTempAssetList, AssetForm _AssetForm)
        {
            FormTempAssetList.ForEach(item =>
            {
                var newAsset = new WarehousReturnFormItem
                {
                    AssetID = item.AssetID,
                    OldAssetStateID = item.AssetStateID,
                    FormID = _AssetForm.FormID,
                    ReturnedFromLocationID = item.LocationID,
                    
                };

                Context.WarehousReturnFormItems.Add(newAsset);

            });
            await Context.SaveChangesAsync();
        }


    }
}
