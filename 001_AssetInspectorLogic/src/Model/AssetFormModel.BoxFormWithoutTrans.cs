/*
 * Records a box transaction form for a set of assets, then applies the box's quantity, weight and
 * extra unit cost to those assets. The assets and their prices are loaded and tracked first. A
 * form with one box item per asset is then built and stored, and its log is stored after it.
 * Finally the tracked assets and prices are adjusted and saved. Each of the three SaveChangesAsync
 * calls commits on its own, so a failure in a later step leaves the earlier rows stored.
 */
using AssetInspector.Common;
using AssetInspector.DB;
using AssetInspector.DB.Extension;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Resuorces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Linq;
using System.Threading.Tasks;
using System.Transactions;
using Z.EntityFramework.Plus;
namespace AssetInspector.Logic.Model
{
    public static partial class AssetFormModel
    {

        /// <summary>
        /// Returns the stored form's FormID. UserID goes onto each item's transaction log, and
        /// UserName goes to the form builder.
        /// </summary>
        public static async Task<int> CreateBoxFormWithoutTrans(BoxTransactionViewModel BoxForm ,List<int> AssetIDsList, int UserID, string UserName)
        {
            using (AssetInspectorEntities Context = new AssetInspectorEntities())
            {

                AssetFormBoxTransaction BoxChangeForm = new AssetFormBoxTransaction();
                // Allows each database command up to 120 seconds.
                Context.Database.CommandTimeout = 120;
                List<Asset> AssetList = Context.Assets.Include("AssetsClassfication").Include("AssetsClassfication.AssetsClassProfile").Where(item => AssetIDsList.Contains(item.AssetID)).ToList();
                List<AssetPrice> AssetPriceList = Context.AssetPrices.Include("Asset.AssetsClassfication").Include("Asset.AssetsClassfication").Include("Asset.AssetsClassfication.AssetsClassProfile").Where(item => AssetIDsList.Contains(item.AssetID)).ToList();
                // This untracked copy is used only to build the box items, which point to their
                // assets by AssetID.
                var fullAssetList = Context.Assets.Where(item => AssetIDsList.Contains(item.AssetID)).AsNoTracking().ToList();
                // Overwrites whatever reason the caller passed, and this value feeds both the form
                // and every item log.
                BoxForm.TransferReasonID=35;
                var form = BoxAssetForm(Context, UserName, BoxForm.TransferReasonID, FormProcessState.CreatingForm, ProcessTypeID.DefiniedTransfer, BoxForm, "Reports/BoxTransactionsReportFile");


                try
                {
                    int protype = (int)ProcessTypeID.Box_Container;


                    // Change detection is off while the item graph is built. The finally block
                    // turns it back on, which the later saves need so that edits to the tracked
                    // assets and prices are detected.
                    Context.Configuration.AutoDetectChangesEnabled = false;

                    BoxChangeForm.Cost = BoxForm.CostPrice;
                    BoxChangeForm.CustomerName = BoxForm.CustomerName;
                    BoxChangeForm.BoxTransactionTypeID = BoxForm.BoxTransactionTypeID;
                    BoxChangeForm.Weight = BoxForm.AssetWeight;
                    BoxChangeForm.Quantity = BoxForm.Quantity;
                    BoxChangeForm.AssetFormBoxTransactionItems = fullAssetList.Select(item => new AssetFormBoxTransactionItem { ExteraCostUnit = BoxForm.ExteraCostUnit, AssetTransactionLog = item.ToAssetTransactionLogWithoutNewFormID(BoxForm.TransferReasonID, UserID, protype),Weight=BoxForm.AssetWeight,Quantity=BoxForm.Quantity,AssetID=item.AssetID }).ToList();
                    form.AssetFormBoxTransaction= BoxChangeForm;


                }
                finally
                {
                    Context.Configuration.AutoDetectChangesEnabled = true;
                }
                Context.AssetForms.Add(form);






                // The form is stored first, and its log is built from it and saved by a second
                // call.
                await Context.SaveChangesAsync();
                Context.AssetFormLogs.Add(form.ToAssetLog());





                await Context.SaveChangesAsync();


                // The extra unit cost becomes a quantity-weighted average only for the واریز type,
                // and only when the profile has no fixed extra cost and its container mode is one
                // of the three listed. For example, 10 per unit on 4 units plus 20 per unit on 6
                // boxed units gives (40+120)/10 = 16. Every other price keeps its value.
                foreach (var item in AssetPriceList)
                {
                    item.ExtraUnitCost = item.Asset.AssetsClassfication.AssetsClassProfile.ContainerHaveFixedExtraCost || !(item.Asset.AssetsClassfication.AssetsClassProfile.ContainerModeID == (int)AssetsContainerTypes.FixedAsset ||
                            item.Asset.AssetsClassfication.AssetsClassProfile.ContainerModeID == (int)AssetsContainerTypes.QuantityAsset ||
                            item.Asset.AssetsClassfication.AssetsClassProfile.ContainerModeID == (int)AssetsContainerTypes.WeightedAsset) ? item.ExtraUnitCost :
                            BoxForm.BoxTransactionTypeID != (int)BoxTransactionsTypes.واریز? item.ExtraUnitCost : (((item.ExtraUnitCost * (decimal)item.Asset.Quantity)+(BoxForm.ExteraCostUnit * BoxForm.Quantity)) / ((decimal?)BoxForm.Quantity+(decimal)item.Asset.Quantity));
                }
                // For assets in the listed container modes, quantity grows by the box quantity
                // unless the type is صندوقدار, in which case it shrinks: 10 with 3 gives 13 or 7.
                // Weight changes the same way for its own list of modes. Quantity.Value and
                // AssetWeight.Value throw if they are null when reached.
                foreach (var item in AssetList)
                {
                    item.Quantity = item.AssetsClassfication.AssetsClassProfile.ContainerModeID != (int)AssetsContainerTypes.FixedAsset &&
                        item.AssetsClassfication.AssetsClassProfile.ContainerModeID != (int)AssetsContainerTypes.QuantityAsset &&
                        item.AssetsClassfication.AssetsClassProfile.ContainerModeID != (int)AssetsContainerTypes.WeightedAsset ? item.Quantity :
                        BoxForm.BoxTransactionTypeID != (int)BoxTransactionsTypes.صندوقدار ? (item.Quantity + BoxForm.Quantity.Value) : (item.Quantity - BoxForm.Quantity.Value);

                    item.Weight = item.AssetsClassfication.AssetsClassProfile.ContainerModeID != (int)AssetsContainerTypes.FixedAsset &&
                        item.AssetsClassfication.AssetsClassProfile.ContainerModeID != (int)AssetsContainerTypes.QuantityAsset &&
                        item.AssetsClassfication.AssetsClassProfile.ContainerModeID != (int)AssetsContainerTypes.QuantisebirdWeightyAsset ? item.Weight :
                        BoxForm.BoxTransactionTypeID != (int)BoxTransactionsTypes.صندوقدار ? (item.Weight + BoxForm.AssetWeight.Value) : (item.Weight - BoxForm.AssetWeight.Value);

                    // Links each asset to the new form and clears its pending state.
                    item.UpdateTransactionID = form.AddTransactionID;
                    item.GurdianShipFormID = form.FormID;
                    item.IsPendingState = false;
                    item.PendingProcessedFormID = null;
                }

                await Context.SaveChangesAsync();

                return form.FormID;
            }
        }
    }
}
