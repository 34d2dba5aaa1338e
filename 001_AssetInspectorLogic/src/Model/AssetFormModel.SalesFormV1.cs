/*
 * Records a sale as one asset form inside an ambient transaction. V1_CreateNewSalesForm calls
 * CreateSalesForm for the form header, which picks a form code and attaches a system transaction.
 * It then adds the sale item rows and the income item rows, each row carrying new asset
 * transaction logs, saves, and updates the affected assets. Sold non-container assets take the
 * sold weight and quantity. With no original form, containers lose the sold amounts and gain the
 * income amounts, and their extra unit cost is re-averaged; with a positive original form ID, that
 * form's uncanceled items are pointed at the new form instead. Every save shares one context, and
 * nothing commits until the scope is completed at the end.
 */
using System;
using Z.EntityFramework.Plus;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AssetInspector.DB;
using AssetInspector.DB.Extension;
using AssetInspector.Logic.ViewModel;
using System.Transactions;
using AssetInspector.Resuorces.Asset;
using System.Data.Entity.Validation;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetFormModel
    {

        /// <summary>
        /// Returns the FormID of the stored sale form. Any exception thrown before ts.Complete
        /// leaves the scope uncompleted, so every save and the bulk update below are rolled back
        /// together.
        /// </summary>
        public static async Task<int> V1_CreateNewSalesForm(AssetFormSaleComplex SaleForm,
                                                                   List<SaleItemComplex> AssetList,
                                                                   List<SaleIncomeDataComplex> SaleIncomeList,
                                                                   int? TempProcessID,
                                                                   string BillNo,
                                                                   string RefNo,
                                                                   int? PaymentMethodID)
        {

            // The async flow option lets the ambient transaction follow the awaits on
            // SaveChangesAsync; without it the transaction would not carry across the awaits and
            // the scope could fail when it is disposed.
            using (TransactionScope ts = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))

            {


                // These are deferred queries over the input lists; each is only read when the
                // Entity Framework queries below are translated, where it becomes a list of IDs to
                // match.
                IEnumerable<int> SalesAssetIDs = AssetList.Select(e => e.AssetID);
                IEnumerable<int> IncomeSalesAssetIDs = SaleIncomeList.Select(e => e.AssetID);

                // Distinct keeps each container once even when several income rows share it, so
                // the container loop below visits it a single time.
                IEnumerable<int> ContianerAssetIDs = SaleIncomeList.Select(e => (int)e.ConatinerAssetID).Distinct();

                using (var context = new AssetInspectorEntities())
                {
                    // These stay IQueryable and are not loaded here: every enumeration below runs
                    // a new query, and the context hands back the same tracked Asset instances, so
                    // changes from an earlier loop are visible in later ones.
                    var SalesAsset = context.Assets.Where(e => SalesAssetIDs.Contains(e.AssetID));
                    var IncomeSalesAsset = context.Assets.Where(e => IncomeSalesAssetIDs.Contains(e.AssetID));
                    var ContianerAsset = context.Assets.Where(e => ContianerAssetIDs.Contains(e.AssetID));
                    // The seller's account supplies the user name and ID for the form header and
                    // both system transactions.
                    UserAccount user = context.UserAccounts.SingleOrDefault(e => e.UserID == SaleForm.SellerUserID);

                    // A non-empty BillNo is passed as the form code, so CreateSalesForm keeps it
                    // as given; the asset count is the number of AssetList entries, duplicates
                    // included.
                    var form = CreateSalesForm(context
                                                    , SaleForm
                                                    , user.UserName
                                                    , user.UserID
                                                    , 21
                                                    , FormProcessState.مكتملة
                                                    , ProcessTypeID.سند_مبيعات
                                                    , "فاتورة مبيعات رقم [ " + BillNo + " ]"
                                                    , "Reports/SaleReportFile"
                                                    , null
                                                    , AssetList.Count()
                                                    , BillNo);

                    // Header totals are copied from SaleForm as supplied; nothing here recomputes
                    // them from the item rows.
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



                    // One sale row per AssetList entry. Note that SaleWieght feeds SaleWeight.
                    // Each row's log is built from the sold asset as loaded, before the weight and
                    // quantity changes made further down, and context Add both tracks the log and
                    // returns it so the row can link to it.
                    form.AssetFormSale.AssetFormSaleItems = AssetList.
                                                                ToList().
                                                                Select(item => new AssetFormSaleItem()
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
                                                                    TaxesPercentage = (decimal?)item.TaxesPercentage,
                                                                    AssetTransactionLog = context.AssetTransactionLogs.Add(SalesAsset.Where(e => e.AssetID == item.AssetID)
                                                                                                                                        .SingleOrDefault()
                                                                                                                                        .ToAssetTransactionLogWithoutNewFormID(21, SaleForm.SellerUserID, 14))



                                                                })
                                                                .ToList();


                    // One income row per SaleIncomeList entry, with two logs each: one for the
                    // income asset and one for its container. A container named in three rows
                    // therefore gets three logs.
                    form.AssetFormSale.AssetFormSaleIncomItems = SaleIncomeList
                                                            .ToList()
                                                            .Select(item => new AssetFormSaleIncomItem()
                                                            {
                                                                AddedQuantity = item.AddedQuantity,
                                                                AddedWeight = item.AddedWeight,
                                                                ContainerAssetID = item.ConatinerAssetID,
                                                                CurrentQuantity = item.CurrentQuantity,
                                                                CurrentWeight = item.CurrentWeight,
                                                                IncomeAssetID = item.AssetID,
                                                                OrignalQuantity = item.OrignalQuantity,
                                                                OrignalWeight = item.OrignalWeight,
                                                                IncomeAssetLog = context.AssetTransactionLogs.Add(IncomeSalesAsset.Where(e => e.AssetID == item.AssetID).SingleOrDefault().ToAssetTransactionLogWithoutNewFormID(21, SaleForm.SellerUserID, 14)),
                                                                ContainerAssetLog = context.AssetTransactionLogs.Add(ContianerAsset.Where(e => e.AssetID == item.ConatinerAssetID).SingleOrDefault().ToAssetTransactionLogWithoutNewFormID(21, SaleForm.SellerUserID, 14))
                                                            }).ToList();




                    // Adding the form attaches the whole graph built above: header, system
                    // transaction, sale record, rows and logs. idx is the same instance as form.
                    var idx = context.AssetForms.Add(form);

                    // The first save stores the graph, so idx.FormID holds the stored key from
                    // here on; the form log and GurdianShipFormID below both depend on it.
                    await context.SaveChangesAsync();

                    // The form log is built from the saved form, which is why it needs its own
                    // second save.
                    context.AssetFormLogs.Add(idx.ToAssetLog());

                    await context.SaveChangesAsync();

                    // The message includes the stored FormCode, and the returned ID is stamped on
                    // every asset updated below as UpdateTransactionID.
                    var TransactionID = DB.Operation.AddSystemTransaction(context, "تم إضافة " + ResTrans.Asset + " إلي فاتورة بيع رقم  : " + idx.FormCode, user.UserName, TransactionType.تعديل).Value;


                    // Non-container sold assets take the weight and quantity of the sale itself.
                    // An asset ID that appears twice in AssetList makes SingleOrDefault throw,
                    // which abandons the whole transaction.
                    foreach (Asset item in SalesAsset.Where(e => e.IsContainer == false))
                    {

                        item.GurdianShipFormID = idx.FormID;
                        item.IsPendingState = false;
                        item.PendingProcessedFormID = null;
                        item.AssetStateID = 7;
                        item.UpdateTransactionID = TransactionID;
                        item.Weight = AssetList.SingleOrDefault(x => x.AssetID == item.AssetID).SaleWieght;
                        item.Quantity = AssetList.SingleOrDefault(x => x.AssetID == item.AssetID).SaleQuantity;

                    }


                    // Non-container changes are saved before the container pass begins.
                    await context.SaveChangesAsync();

                    // A null original form ID means a fresh sale and updates the containers; a
                    // positive one marks the older invoice's items; zero or a negative value does
                    // neither, leaving only the form and its rows saved.
                    if (SaleForm.OriginalFormID is null)
                    {
                        // Containers that were sold from lose the summed sold amounts for their
                        // ID. Example: quantity 10 with AssetList rows of 3 and 2 leaves 5. Mode
                        // Both adjusts quantity and weight; Quantity or Weight adjusts only that
                        // one.
                        foreach (Asset item in SalesAsset.Where(e => e.IsContainer == true))
                        {

                            item.GurdianShipFormID = idx.FormID;
                            item.IsPendingState = false;
                            item.PendingProcessedFormID = null;
                            item.UpdateTransactionID = TransactionID;

                            if (item.AssetsClassfication.AssetsClassProfile.ContainerModeID == (int)ContainerMode.Both || item.AssetsClassfication.AssetsClassProfile.ContainerModeID == (int)ContainerMode.Quantity)
                            {
                                item.Quantity = item.Quantity - AssetList.Where(x => x.AssetID == item.AssetID).Sum(y => y.SaleQuantity);
                            }

                            if (item.AssetsClassfication.AssetsClassProfile.ContainerModeID == (int)ContainerMode.Both || item.AssetsClassfication.AssetsClassProfile.ContainerModeID == (int)ContainerMode.Weight)
                            {
                                item.Weight = item.Weight - AssetList.Where(x => x.AssetID == item.AssetID).Sum(y => y.SaleWieght);
                            }

                            if (!item.AssetsClassfication.AssetsClassProfile.ContainerHaveFixedExtraCost)
                            {
                                // The cost is only rounded to 2 decimals, also when the whole
                                // quantity was sold. Example: 3.456 becomes 3.46.
                                item.AssetPrice.ExtraUnitCost = Math.Round(item.AssetPrice.ExtraUnitCost.Value, 2);
                            }

                        }


                        // Saving here matters because the income pass reads each container's
                        // Quantity, which already reflects the reduction on the same tracked
                        // entity.
                        await context.SaveChangesAsync();



                        if (SaleIncomeList.Any())
                        {


                            // Each container named by an income row is visited once, taking in the
                            // income assets whose rows point at it.
                            foreach (Asset ContianerAssetItem in ContianerAsset)
                            {

                                IEnumerable<int> ContainerItemids = SaleIncomeList.Where(e => e.ConatinerAssetID == ContianerAssetItem.AssetID).Select(e => e.AssetID);
                                List<Asset> ContainerItems = IncomeSalesAsset.Where(e => ContainerItemids.Contains(e.AssetID)).ToList();

                                if (!ContianerAssetItem.AssetsClassfication.AssetsClassProfile.ContainerHaveFixedExtraCost)
                                {
                                    // This is a quantity-weighted average of extra unit cost over
                                    // the container and its income assets, rounded to 2 decimals.
                                    // Example: container quantity 5 at 2.00, plus income assets of
                                    // quantity 3 at 4.00 and 2 at 1.00, gives (10+12+2)/10 = 2.40.
                                    // It uses the income assets' own Quantity rather than
                                    // AddedQuantity, and it must run before the quantity increase
                                    // below.
                                    ContianerAssetItem.AssetPrice.ExtraUnitCost = Math.Round((ContianerAssetItem.AssetPrice.ExtraUnitCost.Value * (decimal)ContianerAssetItem.Quantity
                                                                                                + ContainerItems.Sum(e => e.AssetPrice.ExtraUnitCost.Value * (decimal)e.Quantity))
                                                                                             / (decimal)(ContianerAssetItem.Quantity + ContainerItems.Sum(e => e.Quantity)), 2);
                                }

                                if (ContianerAssetItem.AssetsClassfication.AssetsClassProfile.ContainerModeID == (int)ContainerMode.Both || ContianerAssetItem.AssetsClassfication.AssetsClassProfile.ContainerModeID == (int)ContainerMode.Quantity)
                                {
                                    // The container gains the summed AddedQuantity of its rows.
                                    // Example: a container now at 5 with rows adding 3 and 2 ends
                                    // at 10.
                                    ContianerAssetItem.Quantity = ContianerAssetItem.Quantity + SaleIncomeList.Where(x => x.ConatinerAssetID == ContianerAssetItem.AssetID).Sum(y => y.AddedQuantity);
                                }

                                if (ContianerAssetItem.AssetsClassfication.AssetsClassProfile.ContainerModeID == (int)ContainerMode.Both || ContianerAssetItem.AssetsClassfication.AssetsClassProfile.ContainerModeID == (int)ContainerMode.Weight)
                                {
                                    // The weight counterpart of the step above, summing
                                    // AddedWeight for modes Both and Weight.
                                    ContianerAssetItem.Weight = ContianerAssetItem.Weight + SaleIncomeList.Where(x => x.ConatinerAssetID == ContianerAssetItem.AssetID).Sum(y => y.AddedWeight);
                                }

                            }

                        }


                        // This persists the cost and amount changes from the income pass.
                        await context.SaveChangesAsync();

                    }
                    else if (SaleForm.OriginalFormID > 0)
                    {
                        // The Z.EntityFramework.Plus batch update runs straight against the
                        // database rather than through change tracking, so no SaveChanges follows.
                        // Canceled items of the original form keep their old ModifyFormID, and in
                        // this branch the containers are left untouched.
                        context.AssetFormSaleItems
                               .Where(e => e.AssetFormID == SaleForm.OriginalFormID && !e.IsCanceled)
                               .Update(OldInvoiceItem => new AssetFormSaleItem() { ModifyFormID = idx.FormID });
                    }





                    // Complete only marks the scope for commit; the commit itself happens when the
                    // scope is disposed, after the context has been disposed.
                    ts.Complete();

                    // form and idx are the same entity, so this is the key stored by the first
                    // save.
                    return form.FormID;

                }
            }


        }

/// <summary>
/// Create new AssetForm with default State
/// </summary>
        public static AssetForm CreateSalesForm(AssetInspectorEntities Context,
                                           AssetFormSaleComplex SaleForm,
                                           string UserName,
                                           int UserID,
                                           int _AssetProcessedReason,
                                           FormProcessState _FormProcessState,
                                           ProcessTypeID _FormProcessType,
                                           string Title,
                                           string URL,
                                           int? TempProcessID,
                                           int AssetCount, string FormCode)
        {
            // A code is derived only when none was given. A code that was passed in is kept as it
            // is, with no padding.
            if (string.IsNullOrEmpty(FormCode))
            {
                // The count guard avoids running Max over an empty table, which throws for a
                // non-nullable key. An empty table instead yields "1".
                if (Context.AssetForms.Count() > 0)
                {
                    // The code follows the highest FormID rather than the number of forms.
                    // Example: with a highest FormID of 41 the code becomes "00000042" after
                    // padding.
                    FormCode = (Context.AssetForms.Max(e => e.FormID) + 1).ToString();
                }

                else
                {
                    FormCode = ("1");
                }
                FormCode = FormCode.ToString().PadLeft(8, '0');
            }





            // The form returned here is not saved; the caller must add it and save. The system
            // transaction, however, is added to the context at once, so it gets stored along with
            // the caller's next save.
            return new AssetForm()
            {
                FormCode = FormCode,
                FormProcessReasonID = _AssetProcessedReason,
                FormProcessStateID = (int)_FormProcessState,
                FormProcessTypeID = (int)_FormProcessType,
                FormTitle = Title,
                FormDate = SaleForm.CreateDate,
                FormAssetCount = AssetCount,
                RequestProcessLocationID = SaleForm.LocationID,
                FormRefrenceNo = SaleForm.RefNo,
                FormSigns = null,
                TempProcessID = TempProcessID,
                FormReportURL = URL,
                Notes = null,
                FormProcessedByUserID = SaleForm.SellerUserID,
                AddSystemTransaction = Context.SystemTransactions.Add(
                                Operation.AddSystemTransactionInFly($"تم إضافة {Title}", UserID, UserName, TransactionType.إضافة))
            };
        }
      }
}
