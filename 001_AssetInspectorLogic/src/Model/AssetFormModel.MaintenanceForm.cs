/*
 * Creates a maintenance form for a set of assets and marks those assets as in maintenance, all
 * inside one ambient transaction. It loads the selected assets, has MaintenanceAssetForm build the
 * form, attaches a maintenance record with one item per asset, and saves. It then writes a log
 * entry and bulk-updates the assets, which read the FormID filled in by the first save. Any
 * exception leaves the scope uncompleted and returns -1 instead of a form ID.
 */
using AssetInspector.DB;
using AssetInspector.DB.Extension;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Resuorces;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

using System.Transactions;
using Z.EntityFramework.Plus;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetFormModel
    {


        /// <summary>
        /// Requested IDs with no matching asset are skipped, because the items are built from what
        /// the query returns rather than from AssetIDsList itself.
        /// </summary>
        public static async Task<int> CreateMaintenanceForm(List<int> AssetIDsList,AssetMaintenanceFormViewModel MaintenanceForm, int UserID,string  UserName)
        {
            try
            {
                // The Enabled async flow option lets the ambient transaction follow the awaits
                // below; without it the scope would not flow across await continuations.
                using (TransactionScope transactionScope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    using (AssetInspectorEntities context = new AssetInspectorEntities())
                    {

                        context.Database.CommandTimeout = 120; // Adjust the timeout value as needed

                        // This is a read-only snapshot used only to copy AssetID and DepartmentID
                        // into the items. An empty result still produces a form, just with no
                        // items.
                        List<Asset> AssetList = context.Assets
                            .Where(item => AssetIDsList.Contains(item.AssetID)).AsNoTracking().ToList();


                        var form = MaintenanceAssetForm(context, UserName,
                        MaintenanceForm.TransferReasonID, FormProcessState.AddedWaitingForEvaluation,
                        ProcessTypeID.Maintenance, MaintenanceForm, "Reports/MaintenanceAssetReportFile", null);

                        Int32 protype = (Int32)ProcessTypeID.Maintenance;



                        form.AssetMaintenanceForm = new AssetMaintenanceForm();

                        form.AssetMaintenanceForm.MaintananceDate = (MaintenanceForm.MaintananceDate == null) ? DateTime.Now : (DateTime)MaintenanceForm.MaintananceDate;
                        form.AssetMaintenanceForm.ExpectedReturnDate = (MaintenanceForm.ExpectedReturnDate == null) ? null : (DateTime?)MaintenanceForm.ExpectedReturnDate;
                        // A missing location or supervisor is stored as 0 on the maintenance
                        // record, while each item keeps a null location.
                        form.AssetMaintenanceForm.MaintenanceLocationID = (MaintenanceForm.LocationID == null) ? 0 : (int)MaintenanceForm.LocationID;
                        form.AssetMaintenanceForm.MaintenanceTypeID = MaintenanceForm.MaintenanceTypeID;
                        form.AssetMaintenanceForm.SupervisorID = (MaintenanceForm.SupervisorID == null) ? 0 : (int)MaintenanceForm.SupervisorID;

                        form.AssetMaintenanceForm.AssetFormMaintenanceItems = AssetList.Select(asset => new AssetFormMaintenanceItem
                        {
                            AssetID = asset.AssetID,
                            DepartmentID = asset.DepartmentID,

                            TransferReasonID = protype,
                            ReasonID = MaintenanceForm.TransferReasonID,
                            MaintenanceLocationID = (MaintenanceForm.LocationID == null) ? null : (int?)MaintenanceForm.LocationID,
                            MaintenanceReasonID = MaintenanceForm.MaintenanceReasonID,
                            FormItemSourceTypeID= (int)FormItemSourceType.OriginalItem
                        }).ToList();

                        context.AssetForms.Add(form);
                        await context.SaveChangesAsync();

                        context.AssetFormLogs.Add(form.ToAssetLog());

                        await context.SaveChangesAsync();

                        IQueryable<Asset> TransferredBaseAsset = context.Assets
                            .Where(item => AssetIDsList.Contains(item.AssetID));


                        // UpdateAsync from Z.EntityFramework.Plus runs one set-based UPDATE in the
                        // database without loading entities. The assets get location 0 when no
                        // location was given.
                        var result=  await TransferredBaseAsset.UpdateAsync(asset => new Asset
                        {
                            LocationID = (MaintenanceForm.LocationID == null) ? 0 : (int)MaintenanceForm.LocationID,
                            MaintenanceStatusID = (int)MaintenanceStatus.MaintenanceWaitingForEvaluation,
                            IsInMaintenance = true,
                            UpdateTransactionID = form.AddTransactionID,
                            GurdianShipFormID = form.FormID,
                            IsPendingState = false,
                            PendingProcessedFormID = null,
                            LastUpdateDate = DateTime.Now,
                            
                        });





                        // Without this call, disposing the scope rolls back the form, the log and
                        // the asset update together.
                        transactionScope.Complete();

                        return (form.FormID);

                    }
                }
                

            }catch(Exception exp)
            {

                // The scope is disposed without Complete here, so none of the writes persist.
                Operation.AddSystemBug(exp, "AssetFormModel.CreateMaintenanceForm", "AssetInspector.Logic", "System");
                return (-1);

            }


        }
    }
}
