/*
 * Records a sales invoice inside one ambient transaction. It builds an asset form with a sale
 * header, one sale item per sold asset and one income item per container contribution, and each of
 * these items carries a new transaction log for its asset. Once the form and its form log are
 * saved, each income item is linked to the matching sold item's transaction, and non-container
 * assets are marked as sold with their sale weight and quantity. A new invoice then posts box
 * transactions for containers, while a revision with a positive OriginalFormID stamps the original
 * invoice's live items with the new form ID. The scope is completed and the new FormID returned
 * only after every step succeeds.
 */
using AssetInspector.DB;
using AssetInspector.DB.Extension;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Resuorces.Asset;
using Newtonsoft.Json;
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
        /// The seller, items and income rows come from the caller; the method returns the
        /// database-generated FormID of the new form.
        /// </summary>
        public static async Task<int> CreateNewSalesForm(AssetFormSaleComplex SaleForm, 
                                                         List<SaleItemComplex> AssetList, 
                                                         List<SaleIncomeDataComplex> SaleIncomeList,
                                                        Nullable<int> TempProcessID, string BillNo, string RefNo ,int? PaymentMethodID)
        {
            // The async flow option lets the ambient transaction follow the awaits, so every
            // SaveChangesAsync and the batch update below commit or roll back together.
            using (TransactionScope ts = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
            {
               
                using (AssetInspectorEntities context = new AssetInspectorEntities())
                {
                    // These are deferred sequences over the input lists; the filtered Assets
                    // queries built from them are sent to the database as IN lists.
                    var SalesAssetIDs = AssetList.Select(e => e.AssetID);
                    var ContianerAssetIDs = SaleIncomeList.Select(e => e.ConatinerAssetID).Distinct();

                    // These remain IQueryable, so each later Where, ToList or foreach over them
                    // runs a fresh database query rather than reusing one result.
                    var SalesAsset = context.Assets.Where(e => SalesAssetIDs.Contains(e.AssetID));
                    var ContianerAsset = context.Assets.Where(e => ContianerAssetIDs.Contains(e.AssetID));

                    // SellerUserID must match an existing account, because the next line reads
                    // user.UserName and user.UserID straight away.
                    var user = context.UserAccounts.SingleOrDefault(e => e.UserID == SaleForm.SellerUserID);
                    // The form title embeds BillNo, and the item count passed along is the number
                    // of sold assets.
                    var form = CreateSalesForm(context, SaleForm, user.UserName, user.UserID, Convert.ToInt32(AssetTransferReason.SALES), FormProcessState.HasHigherState, ProcessTypeID.SALES, "فاتورة مبيعات رقم [ " + BillNo + " ]", "Reports/SaleReportFile", null, AssetList.Count(),BillNo);
                    form.AssetFormSale = new AssetFormSale()
                    {
                        CreateDate = SaleForm.CreateDate,
                        LocationID = SaleForm.LocationID,
                        OriginalFormID = SaleForm.OriginalFormID,
                        PoSID = SaleForm.PoSID,
                        NetPrice = SaleForm.NetPrice,
                        PaymentMethodID = SaleForm.PaymentMethodID,
                        Reciver = SaleForm.Reciver,
                        ReciverTaxNum = SaleForm.ReciverTaxNum,
                        SellerUserID = SaleForm.SellerUserID,
                        TotalDiscount = SaleForm.TotalDiscount,
                        TotalPrice = SaleForm.TotalPrice,
                        TotalTaxes = SaleForm.TotalTaxes,
                    };

                    // For each sold asset, a transaction log is added to the context and attached
                    // to its sale item; finding the asset costs one database query per item.
                    form.AssetFormSale.AssetFormSaleItems = AssetList.ToList().Select(item => new AssetFormSaleItem()
                    {
                        AssetID = item.AssetID,
                        Discount = item.Discount,
                        IsCanceled = false,
                        OriginalExtraUnitCost = item.OriginalExtraUnitCost,
                        OriginalProfitUnitAmount = item.OriginalProfitUnitAmount,
                        OrignalPrice = item.OrignalPrice,
                        OrignalQuantity = item.OrignalQuantity,
                        OrignalUnitPrice = item.OrignalUnitPrice,
                        OrignalWieght = item.OrignalWieght,
                        PriceAfterVAT = item.PriceAfterVAT,
                        PriceBeforeVAT = item.PriceBeforeVAT,
                        SaleExtraUnitCost = item.SaleExtraUnitCost,
                        SalePrice = item.SalePrice,
                        SaleProfitUnitAmount = item.SaleProfitUnitAmount,
                        SaleQuantity = item.SaleQuantity,
                        SaleUnitPrice = item.SaleUnitPrice,
                        SaleWeight = item.SaleWieght,
                        SellerUserID = item.SellerUserID,
                        Tax = item.Tax,
                        TaxesPercentage = item.TaxesPercentage,
                        SaleStonesPercentage =item.SaleStonesPercentage,
                        AssetTransactionLog = context.AssetTransactionLogs.Add(SalesAsset.Where(e => e.AssetID == item.AssetID).SingleOrDefault().ToAssetTransactionLogWithoutNewFormID(Convert.ToInt32(AssetTransferReason.SALES), SaleForm.SellerUserID, (int)ProcessTypeID.SALES)),
                    }).ToList();




                    // The log attached here belongs to the container asset that receives the
                    // income, not to the income asset itself.
                    form.AssetFormSale.AssetFormSaleIncomItems = SaleIncomeList.ToList().Select(item => new AssetFormSaleIncomItem()
                    {
                        AddedQuantity = item.AddedQuantity,
                        AddedWeight = item.AddedWeight,
                        ContainerAssetID = item.ConatinerAssetID,
                        CurrentQuantity = item.CurrentQuantity,
                        CurrentWeight = item.CurrentWeight,
                        IncomeAssetID = item.AssetID,
                        OrignalQuantity = item.OrignalQuantity,
                        OrignalWeight = item.OrignalWeight,
                        ContainerAssetLog = context.AssetTransactionLogs.Add(ContianerAsset.Where(e => e.AssetID == item.ConatinerAssetID).SingleOrDefault().ToAssetTransactionLogWithoutNewFormID(Convert.ToInt32(AssetTransferReason.SALES), (int)SaleForm.SellerUserID, (int)ProcessTypeID.SALES)),
                    }).ToList();
                    // The first save assigns generated keys such as FormID and the logs'
                    // AssetTransactionID; the form log is added only after that.
                    form = context.AssetForms.Add(form);
                    await context.SaveChangesAsync();
                    context.AssetFormLogs.Add(form.ToAssetLog());
                    await context.SaveChangesAsync();
                    // Each income item takes the transaction ID of the sale item for the same
                    // asset. For example, income from asset 15 gets asset 15's sale-log ID, so an
                    // income asset must also be among the sold assets. These links are persisted
                    // by the next save.
                    form.AssetFormSale.AssetFormSaleIncomItems.ToList().ForEach(e => {
                        e.IncomeAssetTransactionID = form.AssetFormSale.AssetFormSaleItems.Where(x => x.AssetID == e.IncomeAssetID).FirstOrDefault().AssetTransactionID;
                   });

                    // The ID of this system transaction is stamped on every asset updated below as
                    // its UpdateTransactionID.
                    var operation = Operation.AddSystemTransaction(context, "تم إضافة " + ResTrans.Asset + " إلي فاتورة بيع رقم  : " + form.FormCode, user.UserName, TransactionType.UPDATE).Value;
                    // Only non-container assets are changed here. SingleOrDefault on AssetList
                    // throws if the same AssetID appears twice in the input.
                    SalesAsset.Where(e => e.IsContainer == false).ToList().ForEach(item =>
                    {
                        item.GurdianShipFormID = form.FormID;
                        item.IsPendingState = false;
                        item.PendingProcessedFormID = null;
                        item.AssetStateID = 7;
                        item.UpdateTransactionID = operation;
                        item.Weight = AssetList.SingleOrDefault(x => x.AssetID == item.AssetID).SaleWieght;
                        item.Quantity = AssetList.SingleOrDefault(x => x.AssetID == item.AssetID).SaleQuantity;
                    });

                    await context.SaveChangesAsync();
                    // A null OriginalFormID means a new invoice, which gets box transactions; a
                    // positive one means a revision. A zero or negative value runs neither branch.
                    if (SaleForm.OriginalFormID == null)
                    {
                        foreach (var item in SalesAsset.Where(e => e.IsContainer == true))
                        {
                            // Each sold container gets a P box transaction. Its quantity is the
                            // summed sale quantity, with zero raised to one: a container sold by
                            // weight alone, with quantity 0, is posted with Quantity 1.
                            // CurrentWeight and CurrentQuantity are the container's stored values,
                            // since the loop above skipped containers.
                            BoxTransactionViewModel t = new BoxTransactionViewModel()
                            {

                                AssetWeight = AssetList.Where(x => x.AssetID == item.AssetID).Sum(y => y.SaleWieght),
                                CurrentWeight = item.Weight,
                                Quantity = (int)AssetList.Where(x => x.AssetID == item.AssetID).Sum(y => y.SaleQuantity) == 0 ? 1 : (int)AssetList.Where(x => x.AssetID == item.AssetID).Sum(y => y.SaleQuantity),
                                CurrentQuantity = item.Quantity,
                                BoxTransactionTypeID = (int)BoxTransactionType.P,
                                LocationID = SaleForm.LocationID,
                                CustomerName = SaleForm.Reciver,
                                TransferReasonID = (int)AssetTransferReason.SALES,
                                OldEmployeeID = item.AssetForm.OldEmployeeID,
                                OldGurdianshipDepID = item.AssetForm.OldEmployeeDepartmentID,
                                ExteraCostUnit = AssetList.FirstOrDefault(x => x.AssetID == item.AssetID).SaleExtraUnitCost,
                                FormDate = DateTime.Now,
                                RefrenceNo = form.FormCode,
                            };

                            // The same context is passed in, so the box form's writes fall inside
                            // this transaction scope.
                            await CreateBoxFormWithoutTrans(context, t, AssetList.Where(x => x.AssetID == item.AssetID).Select(e => e.AssetID).ToList(), user.UserID, user.UserName);
                        }

                        // Each container that received income gets one S box transaction. Its
                        // weight and quantity are the sums of its income rows, and its unit extra
                        // cost is the average SaleExtraUnitCost of the sold assets feeding it. For
                        // example, rows adding 2.0 and 3.0 from assets costing 4 and 6 give
                        // AssetWeight 5.0 and ExteraCostUnit 5.
                        if (SaleIncomeList.Any())
                        {
                            foreach (var ContianerAssetItem in ContianerAsset.ToList())
                            {
                                var ContainerList = SaleIncomeList.Where(e => e.ConatinerAssetID == ContianerAssetItem.AssetID);
                                var ContainerItemAssetID = SaleIncomeList.Where(e => e.ConatinerAssetID == ContianerAssetItem.AssetID).Select(e => e.AssetID);

                                var ExtraCost = AssetList.Where(e => ContainerItemAssetID.Contains(e.AssetID)).Average(e => e.SaleExtraUnitCost);
                                BoxTransactionViewModel t = new BoxTransactionViewModel()
                                {
                                    AssetWeight = ContainerList.Sum(y => y.AddedWeight),
                                    CurrentWeight = ContianerAssetItem.Weight,
                                    Quantity = (int)ContainerList.Sum(y => y.AddedQuantity),
                                    CurrentQuantity = ContianerAssetItem.Quantity,
                                    BoxTransactionTypeID = (int)BoxTransactionType.S,
                                    LocationID = SaleForm.LocationID,
                                    CustomerName = SaleForm.Reciver,
                                    TransferReasonID = (int)AssetTransferReason.SALES,
                                    OldEmployeeID = ContianerAssetItem.AssetForm.OldEmployeeID,
                                    OldGurdianshipDepID = ContianerAssetItem.AssetForm.OldEmployeeDepartmentID,
                                    ExteraCostUnit = ExtraCost,
                                    FormDate = DateTime.Now,
                                    RefrenceNo = form.FormCode,
                                };
                                // Like the call above, this overload receives the open context.
                                await CreateBoxFormWithoutTrans(context, t, ContianerAsset.Where(e => e.AssetID == ContianerAssetItem.AssetID).Select(e => e.AssetID).ToList(), user.UserID, user.UserName);
                            }
                        }
                        // Persists whatever the box-form calls left pending in the context before
                        // the scope is completed.
                        await context.SaveChangesAsync();

                    }
                    else if (SaleForm.OriginalFormID > 0) 
                    {
                        // The Z.EntityFramework.Plus Update issues one direct UPDATE that skips
                        // the change tracker, so no SaveChanges is needed. It still runs inside
                        // the ambient transaction and only touches items that are not canceled.
                        var OldInvoice = context.AssetFormSaleItems.Where(e => e.AssetFormID == SaleForm.OriginalFormID && e.IsCanceled == false);
                        OldInvoice.Update(OldInvoiceItem => new AssetFormSaleItem() { ModifyFormID = form.FormID });
                    }
                    // The scope commits when it is disposed; an exception before this point rolls
                    // back every save above.
                    ts.Complete();
                    return form.FormID;
                }
            }
        }
    }
}
