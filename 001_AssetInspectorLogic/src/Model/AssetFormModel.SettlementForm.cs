/*
 * Creates settlement forms that re-record who currently holds a set of assets, without changing
 * the holder. The assets are grouped by the employee and department on their current form. One
 * form per group is built through CreateEditAssetForm, all inside one transaction scope that flows
 * across awaits. A failing group or any exception gives -1; full success gives 1.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Transactions;
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetFormModel
    {
        public static async Task<int> CreateSettlementForm(List<int> AssetList, int ReasonID, DateTime FormDate,
            int? AssetStateID, bool? IsTrackable, int UserID, string UserName)
        {
            try
            {
                using (var AssetMangementService = new AssetInspectorEntities())
                {
                    var SystemSigns = new List<string>();
                    // Signature IDs are read once, before the transaction starts, and the same
                    // list is attached to every form this call creates.
                    SystemSigns = AssetMangementService.FormSigns
                            .Where(e => e.ServiceID == 67 && e.EmployeeSign.IsActive)
                            .Select(e => e.SignID.ToString())
                            .ToList();

                    // Distinct pairs decide how many forms are made. For example, assets 1 and 2
                    // held by employee A in department X and asset 3 held by B in Y give two
                    // groups, so two forms.
                    var AssetsGaurdianList = await AssetMangementService.Assets
                        .Where(e => AssetList.Contains(e.AssetID))
                        .Select(e => new { e.AssetForm.NewEmployeeID, e.AssetForm.NewEmployeeDepartmentID }).Distinct()
                        .ToListAsync();

                    using (var scope = new TransactionScope(TransactionScopeAsyncFlowOption.Enabled))
                    {
                        foreach (var item in AssetsGaurdianList)
                        {
                            // This re-queries the asset IDs that belong to the current holder
                            // pair. These IDs become the assets of that pair's form.
                            var LastMoveID = await AssetMangementService.Assets
                                .Where(e => AssetList.Contains(e.AssetID) && e.AssetForm.NewEmployeeID == item.NewEmployeeID &&
                                            e.AssetForm.NewEmployeeDepartmentID == item.NewEmployeeDepartmentID)
                                .Select(e => e.AssetID).ToListAsync();

                            // Old and new holder are set to the same values, so the form records a
                            // settlement rather than a transfer. RefrenceNo comes only from
                            // FormDate, so every form from one call shares it.
                            var Params = new AssetEditFormViewModel()
                            {
                                LocationID = 0,
                                TransferReasonID = ReasonID,
                                FormDate = FormDate,
                                RefrenceNo = FormDate.ToString("dd MM yyyy HH mm ss"),
                                SignsIDs = SystemSigns,
                                AssetStateID = AssetStateID,
                                IsTrackable = IsTrackable,
                                OldEmployeeID = item.NewEmployeeID,
                                OldGurdianshipDepID = item.NewEmployeeDepartmentID,
                                NewEmployeeID = item.NewEmployeeID,
                                NewGurdianshipDepID = item.NewEmployeeDepartmentID
                            };

                            Params.AssetCount = LastMoveID.Count();
                            
                            var checkLastFormID = await CreateEditAssetForm(Params,
                                LastMoveID, new List<AssetTagViewModel>(), UserID, UserName);

                            // Returning here skips scope.Complete, so disposing the scope aborts
                            // the work already enlisted for the earlier groups.
                            if (checkLastFormID == -1)
                                return -1;

                        }

                        scope.Complete();
                    }
                    return 1;
                }

            }
            catch (Exception e)
            {
                // Failures are logged and reported as -1, the same value a failed group returns,
                // so callers cannot tell the two apart.
                Operation.AddSystemBug(e, "AssetInspectorLiteService." + MethodBase.GetCurrentMethod().Name, "AssetInspector.Lite", "System");
                return -1;
            }
        }
    }
}
