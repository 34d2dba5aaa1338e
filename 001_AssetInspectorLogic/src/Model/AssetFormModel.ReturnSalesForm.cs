/*
 * Creates sale-return forms from existing sales forms, lists pending warehouse-transfer forms for
 * export, and creates new asset registration forms. The return path runs inside one
 * TransactionScope. It checks the requested assets against the original sale's open items, then
 * builds the return form with its return items and transaction logs. It then restores the assets'
 * state, location and container stock, and finally marks the sale items as canceled. The
 * registration path and the return path both add the form and its log in two separate saves on the
 * caller's or a local context.
 */
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Resuorces;
using AssetInspector.Resuorces.Asset;
using Z.EntityFramework.Plus;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Data.Entity;
using System.Threading.Tasks;
using AssetInspector.DB.Extension;
using System.Net.Mail;
using System.Data.SqlClient;
using AssetInspector.Common;
using System.Data;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetFormModel
    {
        /// <summary>
        /// Returns -2 when the asset list does not match the still-open sale items of the original
        /// form, and 1 once everything is committed; any early return or exception leaves the
        /// TransactionScope uncompleted, so nothing is committed.
        /// </summary>
        public static async Task<int> CreateRetrunSalesForm(int OrignailFormID, List<int> AssetList, string FormCode, int UserID, int PoS, int CancelResonID, int NewAssetLocationID, int POSLocationID)
        {
            using (var ts = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
            {
                var SaleFormTypeID = (int)ProcessTypeID.SalesForm;
                using (var Context = new AssetInspectorEntities())
                {
                    // Kept as an unexecuted query: the sums, weights and the final batch update
                    // below all run against it while its !IsCanceled filter still matches, which
                    // is why the cancel update comes last.
                    var ReturnItems = Context.AssetFormSaleItems.Include("AssetTransactionLog").Where(e =>
                    !e.AssetFormSale.AssetForm.IsDeleted
                    && e.AssetFormSale.AssetForm.FormProcessTypeID == SaleFormTypeID
                    && e.AssetFormID == OrignailFormID
                    && !e.IsCanceled
                    && AssetList.Contains(e.AssetID));
                    var ReturnItemList = await Context.AssetFormSaleItems.Include("AssetTransactionLog").Where(e =>
                       !e.AssetFormSale.AssetForm.IsDeleted
                       && e.AssetFormSale.AssetForm.FormProcessTypeID == SaleFormTypeID
                       && e.AssetFormID == OrignailFormID
                       && !e.IsCanceled
                       && AssetList.Contains(e.AssetID)).ToListAsync();
                    var CompleteReturnItemList = await Context.AssetFormSaleItems.Include("AssetTransactionLog").Where(e =>
                       !e.AssetFormSale.AssetForm.IsDeleted
                       && e.AssetFormSale.AssetForm.FormProcessTypeID == SaleFormTypeID
                       && e.AssetFormID == OrignailFormID
                       && AssetList.Contains(e.AssetID)).ToListAsync();
                    // Each requested asset must have exactly one open sale item on the form. For
                    // example, list [5,7] with asset 7 already canceled yields one row, so the
                    // method returns -2; a duplicated ID in the list also makes the counts differ.
                    if (ReturnItemList.Count != AssetList.Count)
                    {
                        await Operation.AddSystemBug("Not Valid Asset List Some items have been returned", "AssetInspectorLiteService - CreateRetrunSalesForm", "AssetInspector.Lite", "System");
                        // some items have been returned 
                        return -2;
                    }
                    // A deferred query: every Count, Where or foreach below reruns it in the
                    // database, but the context hands back the same tracked Asset instances, so
                    // changes made in one loop survive into the next.
                    var ReturnAsset = Context.Assets.Where(e => AssetList.Contains(e.AssetID));
                    var ContainerCount = ReturnAsset.Where(e => e.IsContainer).Count();
                    var NoneContainerCount = ReturnAsset.Where(e => !e.IsContainer).Count();
                    // UserID is expected to match an account, since user.UserName and user.UserID
                    // are read directly below.
                    var user = await Context.UserAccounts.SingleOrDefaultAsync(e => e.UserID == UserID);
                    // The totals are summed in the database over the open sale items being
                    // returned, not over the asset rows.
                    var SaleForm = new AssetFormSaleComplex
                    {
                        CreateDate = DateTime.Now,
                        LocationID = POSLocationID,
                        PoSID = PoS,
                        RefNo = DateTime.Now.ToString("ddMMyyyy"),
                        SellerUserID = UserID,
                        NetPrice = ReturnItems.Sum(e => e.OrignalPrice),
                        OriginalFormID = OrignailFormID,
                        Reciver = "",
                        TotalDiscount = ReturnItems.Sum(e => e.Discount),
                        TotalPrice = ReturnItems.Sum(e => e.SalePrice),
                        TotalTaxes = ReturnItems.Sum(e => e.Tax),
                    };
                    var form = CreateSalesForm(Context,
                            SaleForm,
                            user.UserName,
                            user.UserID,
                            (int)AssetProcessedReason.SaleReturn,
                            FormProcessState.Registered,
                            ProcessTypeID.ClosingForm,
                            "فاتورة مبيعات مرتجعة  ",
                            "Reports/SaleReturnReportFile",
                            null,
                            ReturnAsset.Count(),
                            FormCode);

                    // The return record copies the header values from SaleForm, so it carries the
                    // same totals and links back to the original sale form.
                    form.AssetFormSaleReturn = new AssetFormSaleReturn
                    {
                        AssetSaleFormID = (int)SaleForm.OriginalFormID,
                        SaleReturnFormCode = FormCode,
                        CreateDate = SaleForm.CreateDate,
                        LocationID = SaleForm.LocationID,
                        PoSID = SaleForm.PoSID,
                        NetPrice = SaleForm.NetPrice,
                        SellerUserID = SaleForm.SellerUserID,
                        TotalDiscount = SaleForm.TotalDiscount,
                        TotalPrice = SaleForm.TotalPrice,
                        TotalTaxes = SaleForm.TotalTaxes
                    };
                    // Builds one return item per open sale item and gives each a new transaction
                    // log. The log comes from the matching asset in the Registered state under the
                    // ClosingForm process type, which costs one asset lookup per item.
                    form.AssetFormSaleReturn.AssetFormSaleReturnItems =
                        ReturnItemList.Select(item => new AssetFormSaleReturnItem
                        {
                            AssetFormSaleItemID = item.AssetFormSaleItemID,
                            ReturnedQuantity = (decimal)item.SaleQuantity,
                            ReturnedWeight = item.SaleWeight,
                            Discount = item.Discount,
                            PriceAfterVAT = item.PriceAfterVAT,
                            PriceBeforeVAT = item.PriceBeforeVAT,
                            Tax = item.Tax,
                            TaxesPercentage = (double)item.TaxesPercentage,
                            AssetTransactionLog = Context.AssetTransactionLogs.Add(ReturnAsset.Where(e => e.AssetID == item.AssetID).SingleOrDefault().ToAssetTransactionLogWithoutNewFormID((int)AssetState.Registered, SaleForm.SellerUserID, (int)ProcessTypeID.ClosingForm))
                        }).ToList();
                    // The first save stores the form so that form.FormID holds its stored key
                    // before the log and the asset updates below use it.
                    form = Context.AssetForms.Add(form);
                    await Context.SaveChangesAsync();
                    Context.AssetFormLogs.Add(form.ToAssetLog());
                    await Context.SaveChangesAsync();
                    // r is the transaction ID stamped on every asset changed below; .Value expects
                    // the call to return a value.
                    var r = Operation.AddSystemTransaction(Context, "تم إضافة " + AssetInspector.Resuorces.Asset.ResTrans.Asset + " إلي فاتورة مرتجع ", user.UserName, TransactionType.Update).Value;
                    foreach (var item in ReturnAsset.Where(e => e.IsContainer == false))
                    {
                        // A NewAssetLocationID of 0 means keep the asset where it is; for example,
                        // 0 leaves location 12 unchanged, while 30 moves it to 30.
                        item.LocationID = NewAssetLocationID == 0 ? item.LocationID : NewAssetLocationID;
                        item.GurdianShipFormID = form.FormID;
                        item.IsPendingState = false;
                        item.PendingProcessedFormID = null;
                        // The state is restored from the transaction log loaded with the sale item
                        // through Include, and the asset is tied to the return form with its
                        // pending flags cleared.
                        item.AssetStateID = ReturnItemList.Where(x => x.AssetID == item.AssetID).FirstOrDefault().AssetTransactionLog.AssetStateID;
                        item.UpdateTransactionID = r;
                    }
                    //products Containers
                    foreach (var productContainer in ReturnAsset.Where(e => e.IsContainer == true && e.AssetsClassfication.AssetsClassProfile.ContainerModeID == 4))
                    {
                        // Containers with ContainerModeID 4 always get both the sold quantity and
                        // the sold weight back; missing values sum as zero through
                        // GetValueOrDefault.
                        productContainer.Quantity += ReturnItemList.Where(x => x.AssetID == productContainer.AssetID).Select(y => y.SaleQuantity).Sum().GetValueOrDefault();
                        productContainer.Weight = productContainer.Weight + ReturnItemList.Where(x => x.AssetID == productContainer.AssetID).Select(y => (decimal?)y.SaleWeight).Sum().GetValueOrDefault();
                    }
                    // From here on, mode-4 containers are excluded so that the container rules
                    // below cannot add their stock a second time.
                    ReturnAsset = ReturnAsset.Where(e => e.IsContainer == false || e.AssetsClassfication.AssetsClassProfile.ContainerModeID != 4);
                    // container
                    if (ContainerCount > 0)
                    {
                        // Container stock is restored this way only when the return holds no
                        // non-container asset.
                        if (ReturnAsset.Where(e => e.IsContainer == false).Count() == 0)
                        {
                            foreach (var item in ReturnAsset.Where(e => e.IsContainer == true))
                            {
                                // Adds only the measures the container's mode tracks. For example,
                                // a Both container that sold 3 units and 1.5 weight gets +3
                                // quantity and +1.5 weight, while a Weight container gets only
                                // +1.5.
                                if (item.AssetsClassfication.AssetsClassProfile.ContainerModeID == (int)ContainerMode.Quantity || item.AssetsClassfication.AssetsClassProfile.ContainerModeID == (int)ContainerMode.Both)
                                {
                                    item.Quantity = item.Quantity + ReturnItemList.Where(x => x.AssetID == item.AssetID).Select(y => y.SaleQuantity).Sum().GetValueOrDefault();
                                }
                                if (item.AssetsClassfication.AssetsClassProfile.ContainerModeID == (int)ContainerMode.Weight || item.AssetsClassfication.AssetsClassProfile.ContainerModeID == (int)ContainerMode.Both)
                                {
                                    item.Weight = item.Weight + ReturnItemList.Where(x => x.AssetID == item.AssetID).Select(y => (decimal?)y.SaleWeight).Sum().GetValueOrDefault();
                                }
                                item.UpdateTransactionID = r;
                            }
                        }
                    }
                    if (ContainerCount > 0)
                    {
                        // With exactly one non-container asset returned, the container items' sold
                        // weight is added to that asset instead. For example, weight 10 plus
                        // container items of 2 and 3 gives 15; the containers' own stock is not
                        // changed in this case.
                        if (ReturnAsset.Where(e => e.IsContainer == false).Count() == 1)
                        {
                            var nonContainerReturnAsset = ReturnAsset.Where(e => e.IsContainer == false).First();
                            var weight = nonContainerReturnAsset.Weight;
                            var returnedWeights = ReturnItems.Where(x => x.Asset.IsContainer && x.Asset.AssetsClassfication.AssetsClassProfile.ContainerModeID != 4 && x.AssetID != nonContainerReturnAsset.AssetID).Sum(x => (decimal?)x.SaleWeight).GetValueOrDefault();
                            nonContainerReturnAsset.Weight = weight + returnedWeights;
                        }
                    }
                    // Saves the asset changes before the cancel update, because that update
                    // changes which rows ReturnItems matches.
                    await Context.SaveChangesAsync();
                    // A Z.EntityFramework.Plus batch update runs as one statement in the database
                    // rather than through the change tracker; it marks each returned sale item
                    // canceled with the reason and the return form's ID.
                    ReturnItems.Update(e => new AssetFormSaleItem { IsCanceled = true, CancelReasonID = CancelResonID, ModifyFormID = form.FormID });
                    await Context.SaveChangesAsync();
                    // Commits the ambient transaction covering every save above.
                    ts.Complete();
                    return 1;
                }
            }
        }
        /// <summary>
        /// Returns the distinct pending forms of non-removed assets whose pending form is a
        /// transfer to a warehouse, or null after logging when any step throws, so callers must
        /// handle null.
        /// </summary>
        public static async Task<List<AssetFormBaseViewModel>> GetCurrentAssetFormForExport(int LocationID)
        {
            try
            {
                int TransfareProcessID = (int)ProcessTypeID.TransferForm;
                int TransfareReasonID = (int)TransforReason.TransferToWarehouse;
                using (var Context = new AssetInspectorEntities())
                {
                    return await Context.Assets.Where(e => e.IsRemoved == false && e.IsPendingState && TransfareProcessID == e.PendingAssetForm.FormProcessTypeID && TransfareReasonID == e.PendingAssetForm.FormProcessReasonID).Select(e => e.PendingAssetForm).Distinct().ToAssetFormBaseViewModel().ToListAsync();
                }
            }
            catch (Exception ex)
            {
                Operation.AddSystemBug(ex, nameof(AssetFormModel) + "." + System.Reflection.MethodBase.GetCurrentMethod().Name, "AssetInspector.Logic", "System");
                Operation.AddSystemTransaction("لم يتم تحميل البيانات بنجاح", "System", TransactionType.SystemError);
                return null;
            }
        }
        public static AssetForm CreateAssetForm(AssetInspectorEntities Context, string UserName, AssetProcessedReason _AssetProcessedReason, FormProcessState _FormProcessState, ProcessTypeID _RegisterAsset, AssetEditFormViewModel TempAssetRegistrationForm, int? TempProcessID)
        {
            #region
            // The code number is the highest FormID plus one, left-padded to 8 digits. For
            // example, a max of 41 gives "00000042", and an empty table gives "00000001".
            int max = 1;
            if (Context.AssetForms.Count() > 0)
                max = Context.AssetForms.Max(e => e.FormID) + 1;
            string Title = "";
            // The guardian's name is appended only to the default title; a non-empty FormTitle
            // from the view model is used as given.
            if (TempAssetRegistrationForm.NewGurdianshipID != null)
            {
                Title = " للمتعهد :" + TempAssetRegistrationForm.NewGurdianshipName;
            }
            // FormProcessedByUserID is set only for the Registered or Approved states, and it is
            // looked up by user name, so UserName must match exactly one account in those states.
            var form = new AssetForm
            {
                FormCode = max.ToString().PadLeft(8, '0'),
                FormProcessReasonID = (int)_AssetProcessedReason,
                FormProcessStateID = (int)_FormProcessState,
                FormProcessTypeID = (int)_RegisterAsset,
                FormTitle = (TempAssetRegistrationForm.FormTitle == "" || TempAssetRegistrationForm.FormTitle == null) ? "نموذج تسجيل بيانات جديدة " + Title : TempAssetRegistrationForm.FormTitle,
                FormDate = TempAssetRegistrationForm.FormDate,
                FormAssetCount = TempAssetRegistrationForm.AssetCount,
                NewEmployeeID = TempAssetRegistrationForm.NewGurdianshipID == null ? null : TempAssetRegistrationForm.NewGurdianshipID,
                NewEmployeeDepartmentID = TempAssetRegistrationForm.NewGurdianshipDepID == null ? null : TempAssetRegistrationForm.NewGurdianshipDepID,
                RequestProcessLocationID = TempAssetRegistrationForm.LocationID,
                FormRefrenceNo = TempAssetRegistrationForm.RefrenceNo,
                FormSigns = string.Join(",", TempAssetRegistrationForm.SignsIDs),
                TempProcessID = TempProcessID,
                FormReportURL = "Reports/AssetRegistrationReportFile",
                FormProcessedByUserID = _FormProcessState == FormProcessState.Registered || _FormProcessState == FormProcessState.Approved ? Context.UserAccounts.Where(e => e.UserName == UserName).SingleOrDefault().UserID : (int?)null,
            };
            // SaveChanges writes every pending change on the caller's context, not only this form,
            // and the form's log is added in a second save after the form is stored.
            form.AddTransactionID = Operation.AddSystemTransaction(Context, " - تم إضافة نموذج جديد   بتاريخ " + DateTime.Now.ToShortDateString(), UserName, TransactionType.Insert).Value;
            form = Context.AssetForms.Add(form);
            Context.SaveChanges();
            Context.AssetFormLogs.Add(form.ToAssetLog());
            Context.SaveChanges();
            return form;
            #endregion
        }
    }
}
