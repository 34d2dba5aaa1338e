/*
 * Creates asset forms for transfer, receipt, cancelling a distribution and box (container)
 * transactions. Transfer and receive forms are packed into table-valued parameters and handed to
 * stored procedures, which return the new form ID through an output parameter. The cancelling and
 * box paths build entities through the context instead and wrap the work in an ambient
 * TransactionScope, so that every save either commits together or rolls back. On failure, the
 * wrapped methods log the exception and return -1 rather than throwing.
 */
using AssetInspector.DB;
using AssetInspector.DB.Extension;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Resuorces;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetFormModel
    {
        #region Add / Others
        public async static Task<int> CreateTransfareForm(AssetEditFormViewModel EditForm, List<AssetHeader> AssetList, int? TempProcessID, FormProcessState formProcessState, int UserID )
        {
            using (AssetInspectorEntities context = new AssetInspectorEntities())
            {
                if (formProcessState == FormProcessState.Compelete)
                {
                    EditForm.FormTitle = "نموذج نقل رقم [" + EditForm.RefrenceNo + "] إلي الموقع : " + EditForm.FullLocationName;
                }
                else
                {
                    EditForm.FormTitle = "معاملة نقل رقم [" + EditForm.RefrenceNo + "]   إلي الموقع :" + EditForm.FullLocationName;
                }
                // AssetCount is taken from the list passed in, so it always matches the rows sent
                // in @listOfAsset.
                EditForm.AssetCount = AssetList.Count;

                // A structured parameter needs a table, so the single form is wrapped in a one-row
                // list before being converted to a DataTable.
                List<AssetEditFormComplex> FormData = new List<AssetEditFormComplex>();
                FormData.Add(new AssetEditFormComplex(EditForm, UserID, formProcessState, TempProcessID));

                // TypeName must name the database table type, or SQL Server cannot bind the
                // structured parameter.
                SqlParameter _editForm = new SqlParameter("@EditForm", SqlDbType.Structured);
                _editForm.Value = FormData.ToDataTable();
                _editForm.TypeName = "dbo.EditFormData";


                // Only AssetID and ProcessID are sent for each asset, and ProcessID is copied into
                // the PorcessID column of the table type.
                var lstofAsset = AssetList.Select(e => new AssetList()
                {
                    AssetID = e.AssetID,
                    PorcessID = e.ProcessID
                }).ToList();

                SqlParameter _AssetList = new SqlParameter("@listOfAsset", SqlDbType.Structured);
                _AssetList.Value = lstofAsset.ToDataTable();
                _AssetList.TypeName = "dbo.AssetItemList";

                // The output direction lets the procedure return the new form ID; the initial 0 is
                // overwritten once the command runs.
                SqlParameter Form_ID = new SqlParameter("@FormID", SqlDbType.Int);
                Form_ID.Direction = ParameterDirection.Output;
                Form_ID.Value = 0;

                await context.Database.ExecuteSqlCommandAsync("exec dbo.CreateAssetFormTransfer @EditForm,@listOfAsset,@FormID output", _editForm, _AssetList, Form_ID);
                // The output value is read only after the awaited command finishes, so it holds
                // the ID the procedure set.
                return int.Parse(Form_ID.Value.ToString());
            }
        }

        /// <summary>
        /// Creates cancel-distribution (return) forms for the given assets and returns the ID of
        /// the last form created, or -1 if nothing was created or an exception occurred.
        /// </summary>
        public async static Task<int> CreateCancelingExportForm(int TranfareFormID, List<int> AssetIDsList, string reason, int UserID,string UserName)
        {
            // AsyncFlowOption.Enabled lets the ambient transaction follow the awaits below;
            // without it, the scope would not carry across continuations.
            using (TransactionScope ts = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
            {
                try
                {
                    // CreatedID stays -1 when no asset in AssetIDsList matches, because the loop
                    // body then never runs.
                    int CreatedID = -1;
                    using (AssetInspectorEntities context = new AssetInspectorEntities())
                    {


                        // Collects the distinct NewEmployeeID values from the current forms of the
                        // listed assets, so one return form is made for each value, including
                        // null.
                        var lstofNewEmployee = context.Assets.Where(e => AssetIDsList.Contains(e.AssetID)).Select(e => e.AssetForm.NewEmployeeID).Distinct();
                        foreach (var EmployeeID in lstofNewEmployee)
                        {
                            int? EmpID = null;
                            int? depID = null;
                            // For a null employee, both the employee and department IDs stay null
                            // on the new form.
                            if (EmployeeID.HasValue)
                            {
                                var emp = await context.Employees.Where(e => e.EmployeeID == EmployeeID.Value).SingleOrDefaultAsync();
                                EmpID = emp.EmployeeID;
                                depID = emp.DepartmentID;
                            }


                            // The same employee and department are set as both old and new holder.
                            // TransferReasonID is a fixed 30, and RefrenceNo is built from the
                            // current date and time to the second.
                            var EditForm = new AssetEditFormViewModel()
                            {
                                TransferReasonID = 30,
                                AssetCount = AssetIDsList.Count,
                                RefrenceNo = DateTime.Now.ToString("dd MMyy HHmmss"),
                                FormDate = DateTime.Now,
                                Notes = reason,
                                OldEmployeeID = EmpID,
                                OldGurdianshipDepID = depID,
                                NewEmployeeID = EmpID,
                                NewEmployeeDeptID = depID
                            };

                            // The form comes from CreateAssetForm in the Complete state with the
                            // ReturningDistribution process type; its FormID links the items and
                            // assets updated below.
                            var form = CreateAssetForm(context, UserName, EditForm.TransferReasonID,
                                FormProcessState.Compelete, ProcessTypeID.ReturningDistribution, EditForm, "  نموذج إرجاع التوزيع  ", "Reports/CancelExportAssetReportFile", null);

                            // Items are added before the assets are updated, and both calls share
                            // this context and transaction.
                            await AddItemsToAssetReturnReciveForm(context, AssetIDsList, TranfareFormID, reason, form.FormID);
                            await AssetModel.ReturnRecieveAssets(context, AssetIDsList, form, UserName);

                            CreatedID = form.FormID;
                        }

                        // Complete is called only after every loop iteration succeeds. Any
                        // exception skips it, so disposing the scope rolls back all the forms
                        // created in this call.
                        ts.Complete();
                        return CreatedID;
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and -1 is returned; the scope is then disposed
                    // without Complete, so the work is rolled back.
                    Operation.AddSystemBug(ex, className: "AssetFormModel.CreateEditAssetForm", ProjectName: "AssetInspector.Logic", Section: "System");
                    return -1;
                }
            }
        }
        public async static Task<int> CreateRecieveForm(AssetEditFormViewModel EditForm, List<AssetHeader> AssetList, int? TempProcessID, FormProcessState formProcessState, int ExportFormID, int UserID)
        {
            using (AssetInspectorEntities context = new AssetInspectorEntities())
            {
                // Returns -1 without calling the database when the form is null, the asset list is
                // null or empty, or ExportFormID is 0.
                if (EditForm != null && AssetList != null && AssetList.Count > 0 && ExportFormID != 0)
                {
                    if (formProcessState == FormProcessState.Compelete)
                    {
                        EditForm.FormTitle = "نموذج استلام رقم [" + EditForm.RefrenceNo + "] من الموقع :" + EditForm.LocationName;
                    }
                    else
                    {

                        EditForm.FormTitle = "معاملة استلام رقم [" + EditForm.RefrenceNo + "] من الموقع :" + EditForm.LocationName;
                    }
                    EditForm.AssetCount = AssetList.Count;
                    List<AssetEditFormComplex> FormData = new List<AssetEditFormComplex>();
                    FormData.Add(new AssetEditFormComplex(EditForm, UserID, formProcessState, TempProcessID));


                    SqlParameter _editForm = new SqlParameter("@EditForm", SqlDbType.Structured);
                    _editForm.Value = FormData.ToDataTable();
                    _editForm.TypeName = "dbo.EditFormData";


                    var lstofAsset = AssetList.Select(e => new AssetList()
                    {
                        AssetID = e.AssetID,
                        PorcessID = e.ProcessID
                    }).ToList();

                    SqlParameter _AssetList = new SqlParameter("@listOfAsset", SqlDbType.Structured);
                    _AssetList.Value = lstofAsset.ToDataTable();
                    _AssetList.TypeName = "dbo.AssetItemList";

                    // ExportFormID is passed so the procedure can link this receipt to its export
                    // form.
                    SqlParameter parm_ExportFormID = new SqlParameter("@ExportFormID", SqlDbType.Int);
                    parm_ExportFormID.Value = ExportFormID;

                    SqlParameter Form_ID = new SqlParameter("@FormID", SqlDbType.Int);
                    Form_ID.Direction = ParameterDirection.Output;
                    Form_ID.Value = 0;

                    // Parameter names in the SQL text must match the SqlParameter names, and
                    // @FormID must be marked output to get the value back.
                    await context.Database.ExecuteSqlCommandAsync("exec dbo.CreateAssetFormRecieve @EditForm,@listOfAsset,@ExportFormID,@FormID output", _editForm, _AssetList, parm_ExportFormID, Form_ID);
                    return int.Parse(Form_ID.Value.ToString());
                }
                // Reached only when the guard above fails.
                return -1;
            }
        }

        /// <summary>
        /// Runs the box form creation inside an ambient transaction and returns the new form ID, or
        /// -1 after logging any exception.
        /// </summary>
        public async static Task<int> CreateBoxForm(BoxTransactionViewModel BoxForm, List<int> AssetIDsList, int UserID, string UserName)
        {
            try
            {
                // The scope wraps every save made by the inner method, so the form, log and asset
                // updates commit together.
                using (TransactionScope ts = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                {
                    // Complete runs only if the awaited call returns normally; an exception leaves
                    // the scope incomplete, and its disposal rolls everything back.
                    var Result = await CreateBoxFormWithoutTrans(BoxForm, AssetIDsList, UserID, UserName);
                    ts.Complete();
                    return Result;
                }
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, className: "AssetFormModel.CreateBoxTransactionForm", ProjectName: "AssetInspector.Logic", Section: "System");
                return -1;
            }
        }
        /// <summary>
        /// Creates a box transaction form on the caller's context and applies the change in
        /// quantity, weight and extra unit cost to each listed asset. It does not open a
        /// transaction itself, so atomicity depends on the caller.
        /// </summary>
        public async static Task<int> CreateBoxFormWithoutTrans(AssetInspectorEntities Context, BoxTransactionViewModel BoxForm, List<int> AssetIDsList, int UserID, string UserName)
        {
            var BoxTransactionNewForm = new AssetFormBoxTransaction();
            // The timeout is in seconds and covers the queries and saves made on this context.
            Context.Database.CommandTimeout = 120;


            // These assets are tracked, so the quantity and weight changes made to them later are
            // written by the final SaveChangesAsync.
            var AssetList = Context.Assets.Include("AssetsClassfication")
                .Include("AssetsClassfication.AssetsClassProfile")
               .Where(item => AssetIDsList.Contains(item.AssetID)).ToList();

            var AssetPriceList = Context.AssetPrices.Include("Asset.AssetsClassfication")
                .Include("Asset.AssetsClassfication")
                .Include("Asset.AssetsClassfication.AssetsClassProfile")
                .Where(item => AssetIDsList.Contains(item.AssetID)).ToList();



            // The untracked copy keeps the asset values as loaded, before the updates below, and
            // the transaction log items are built from it.
            var OldList = Context.Assets.AsNoTracking().Where(item => AssetIDsList.Contains(item.AssetID)).ToList(); //old List


            // The box reason ID is fixed at 35 and written back to BoxForm before the form is
            // built, so the form and its log items share it.
            BoxForm.TransferReasonID = 35;
            var form = BoxAssetForm(Context, UserName, BoxForm.TransferReasonID, FormProcessState.Compelete,
               ProcessTypeID.Box_Container, BoxForm, "Reports/BoxTransactionsReportFile");

            try
            {
                int protype = (int)ProcessTypeID.Box_Container;
                // Change detection is turned off while the item graph is built, and the finally
                // block turns it back on even if building fails.
                Context.Configuration.AutoDetectChangesEnabled = false;
                BoxTransactionNewForm.Cost = BoxForm.CostPrice;
                BoxTransactionNewForm.CustomerName = BoxForm.CustomerName;
                BoxTransactionNewForm.BoxTransactionTypeID = BoxForm.BoxTransactionTypeID;
                BoxTransactionNewForm.Weight = BoxForm.AssetWeight;
                BoxTransactionNewForm.Quantity = BoxForm.Quantity;



                // Each listed asset gets one item, and all items share the form's ExteraCostUnit,
                // AssetWeight and Quantity.
                var CreatedFormItem = OldList.Select(item => new AssetFormBoxTransactionItem()
               {
                    ExteraCostUnit = BoxForm.ExteraCostUnit,
                    AssetTransactionLog = item.ToAssetTransactionLogWithoutNewFormID(BoxForm.TransferReasonID, UserID, protype),
                    Weight = BoxForm.AssetWeight,
                    Quantity = BoxForm.Quantity,
                    AssetID = item.AssetID,

                }).ToList();
                BoxTransactionNewForm.AssetFormBoxTransactionItems = CreatedFormItem;
                form.AssetFormBoxTransaction = BoxTransactionNewForm;
            }
            finally
            {
                // If this line were skipped, the context would keep change detection off for the
                // SaveChangesAsync calls that follow.
                Context.Configuration.AutoDetectChangesEnabled = true;
            }

            // The form is saved before its log is added and saved, so the log is built from the
            // stored form.
            Context.AssetForms.Add(form);
            await Context.SaveChangesAsync();
            Context.AssetFormLogs.Add(form.ToAssetLog());
            await Context.SaveChangesAsync();

            // Extra unit cost is updated before the quantity loop, so the averaging reads each
            // asset's quantity as it stood before this transaction.
            foreach (var asset in AssetPriceList)
            {
                // A classification without a profile throws after the form has already been saved.
                // That save is undone only if the caller's transaction is not completed.
                if (asset.Asset.AssetsClassfication.AssetsClassProfile == null)
                {
                    throw new Exception("لا يوجد كرت صنف للتصنيف   :" + asset.Asset.AssetsClassfication.ClassCode + " - : " + asset.Asset.AssetsClassfication.ClassName);
                }

                // The cost is kept when the profile has a fixed extra cost, when the container
                // mode is not OnlyQty, WeightAndQty or Qty, or when the type is not IN. Otherwise
                // it becomes a quantity-weighted average; for example, cost 10 on 4 units plus 6
                // units at 20 gives (40+120)/10 = 16.
                asset.ExtraUnitCost =
                    (asset.Asset.AssetsClassfication.AssetsClassProfile.ContainerHaveFixedExtraCost
                    ||
                    (asset.Asset.AssetsClassfication.AssetsClassProfile.ContainerModeID != (int)SystemEnums.AssetClassContainerModeNumber.OnlyQty
                    && asset.Asset.AssetsClassfication.AssetsClassProfile.ContainerModeID != (int)SystemEnums.AssetClassContainerModeNumber.WeightAndQty
                    && asset.Asset.AssetsClassfication.AssetsClassProfile.ContainerModeID != (int)SystemEnums.AssetClassContainerModeNumber.Qty
                    ))
                    ? asset.ExtraUnitCost
                    : (BoxForm.BoxTransactionTypeID != (int)SystemEnums.BoxTransactionType.IN)
                                ? asset.ExtraUnitCost //removal from the same asset
                                : ((asset.ExtraUnitCost * (decimal)asset.Asset.Quantity) + (BoxForm.ExteraCostUnit * BoxForm.Quantity)) / (BoxForm.Quantity + (decimal)asset.Asset.Quantity); //addtion to the same asset
            }


            // The Quantity.Value and AssetWeight.Value used below must not be null for assets
            // whose mode adjusts them.
            foreach (var asset in AssetList)
            {
                if (asset.AssetsClassfication.AssetsClassProfile == null)
                {
                    throw new Exception("لا يوجد كرت صنف للتصنيف   :" + asset.AssetsClassfication.ClassCode + " - : " + asset.AssetsClassfication.ClassName);
                }
                // Quantity changes only for the OnlyQty, WeightAndQty and Qty modes. Any type
                // other than OUT adds the box quantity and OUT subtracts it, so 10 units with a
                // box quantity of 3 and OUT gives 7.
                asset.Quantity = (
                      asset.AssetsClassfication.AssetsClassProfile.ContainerModeID != (int)SystemEnums.AssetClassContainerModeNumber.OnlyQty
                    && asset.AssetsClassfication.AssetsClassProfile.ContainerModeID != (int)SystemEnums.AssetClassContainerModeNumber.WeightAndQty
                    && asset.AssetsClassfication.AssetsClassProfile.ContainerModeID != (int)SystemEnums.AssetClassContainerModeNumber.Qty
                    )
                  ? asset.Quantity
                  : ((BoxForm.BoxTransactionTypeID != (int)SystemEnums.BoxTransactionType.OUT)
                   ? asset.Quantity + BoxForm.Quantity.Value
                   : asset.Quantity - BoxForm.Quantity.Value);

                // Weight changes under a different set of modes (OnlyQty, WeightAndQty and
                // QtyAndMeterSquer), so a Qty-mode asset keeps its weight while its quantity
                // changes.
                asset.Weight = (
                  asset.AssetsClassfication.AssetsClassProfile.ContainerModeID != (int)SystemEnums.AssetClassContainerModeNumber.OnlyQty
                && asset.AssetsClassfication.AssetsClassProfile.ContainerModeID != (int)SystemEnums.AssetClassContainerModeNumber.WeightAndQty
                && asset.AssetsClassfication.AssetsClassProfile.ContainerModeID != (int)SystemEnums.AssetClassContainerModeNumber.QtyAndMeterSquer
                )
              ? asset.Weight
              :
              (
                  (BoxForm.BoxTransactionTypeID != (int)SystemEnums.BoxTransactionType.OUT)
                   ? asset.Weight + BoxForm.AssetWeight.Value
                   : asset.Weight - BoxForm.AssetWeight.Value);

                // Each asset is pointed at the new form and its transaction, and any pending state
                // is cleared.
                asset.UpdateTransactionID = form.AddTransactionID;
                asset.GurdianShipFormID = form.FormID;
                asset.IsPendingState = false;
                asset.PendingProcessedFormID = null;

            }
            // This single save writes the cost, quantity, weight and link changes made in both
            // loops.
            await Context.SaveChangesAsync();

            return form.FormID;
        }



        #endregion

    }
}
