/*
 * Loads a single sale-return form, either by form ID or by bill number matched against FormCode,
 * skipping forms flagged deleted and mapping the result through ToOrderDataWithItemViewModel.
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
    public class ReturnSalesModel
    {

        public static OrderDataViewModel getOrderDetails(int OrderID)
        {
            try
            {
                using (var Context = new AssetInspectorEntities())
                {
                    // SingleOrDefault gives null when nothing matches; more than one match throws,
                    // which the catch logs and also turns into null.
                    return Context.AssetFormSaleReturns.Where(e => !e.AssetForm.IsDeleted && e.AssetFormID == OrderID).ToOrderDataWithItemViewModel().SingleOrDefault();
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
                    // Async variant keyed on FormCode, with the same null result for no match or
                    // for several matches.
                    return await Context.AssetFormSaleReturns.Where(e => !e.AssetForm.IsDeleted && e.AssetForm.FormCode == BillNo).ToOrderDataWithItemViewModel().SingleOrDefaultAsync();
                }
            }
            catch (Exception ex) { Operation.AddSystemBug(ex, "SalesModel.getOrderDetails", "AssetInspector.Logic", "System"); return null; }

        }
    }
}
