/*
 * Reads sale orders as OrderDataViewModel in three ways: by form ID with the order's non-deleted
 * returns attached, by bill number through FormCode, or by a TagID/TID pair resolved to the most
 * recent sale of the tagged asset. Every overload skips forms flagged deleted and returns null on
 * error.
 */
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Data.Entity;
using ViewModelExtensions = AssetInspector.Logic.ViewModel.ViewModelExtensions;

namespace AssetInspector.Logic.Models
{
    public class SalesModel
    {

        public static OrderDataViewModel getOrderDetails(int OrderID, int? currentUserId = null)
        {
            try
            {
                using (var Context = new AssetInspectorEntities())
                {
                    // When no sale matches, order is null and the assignment below throws; the
                    // catch logs this and the method returns null.
                    var order = Context.AssetFormSales.Where(e => !e.AssetForm.IsDeleted && e.AssetFormID == OrderID).ToOrderDataWithItemViewModel().SingleOrDefault();
                    // A second query runs on the same context; currentUserId is passed to the
                    // return mapping unchanged and is null by default.
                    var orderReturning = Context.AssetFormSaleReturns
                        .Where(e => !e.AssetForm.IsDeleted && e.AssetSaleFormID == OrderID).ToOrderReturnDataViewModel(currentUserId).ToList();
                    order.OrderReturns = orderReturning;
                    return order;
                }
            }
            catch (Exception ex) { Operation.AddSystemBug(ex, "SalesModel.getOrderDetails", "AssetInspector.Logic", "System"); return null; }

        }

        public static async Task<OrderDataViewModel> getOrderDetails(string BillNo)
        {
            try
            {
                using (var Context = new AssetInspectorEntities())
                {
                    return await Context.AssetFormSales.Where(e => !e.AssetForm.IsDeleted && e.AssetForm.FormCode == BillNo).ToOrderDataWithItemViewModel().SingleOrDefaultAsync();
                }
            }
            catch (Exception ex) { Operation.AddSystemBug(ex, "SalesModel.getOrderDetails", "AssetInspector.Logic", "System"); return null; }

        }

        /// <summary>
        /// Finds the asset tagged with both TagID and TID, then the latest non-deleted sale that
        /// contains that asset.
        /// </summary>
        public static async Task<OrderDataViewModel> getOrderDetails(string TagID, string TID)
        {
            try
            {
                using (var Context = new AssetInspectorEntities())
                {
                    // No tag match yields the default AssetID, so the next query searches for that
                    // value; two matching tags throw and the method returns null.
                    var TagAssetID = await Context.AssetTags.Where(e => (e.TagID == TagID) && (e.TID == TID)).Select(e => e.AssetID).SingleOrDefaultAsync();
                    // Ordering by BillID descending and then taking FirstOrDefault picks the
                    // highest bill number; for example, sales with BillID 12 and 19 return the one
                    // with 19.
                    return await (Context.AssetFormSaleItems).Where(e => !e.AssetFormSale.AssetForm.IsDeleted && e.AssetID == TagAssetID).Select(e => e.AssetFormSale).ToOrderDataWithItemViewModel().OrderByDescending(e => e.BillID).FirstOrDefaultAsync();
                }
            }
            catch (Exception ex) { Operation.AddSystemBug(ex, "SalesModel.getOrderDetails", "AssetInspector.Logic", "System"); return null; }

        }

    }
}
