/*
 * Builds the inventory dashboard for an audit session. It reads audit class results, optionally
 * filtered to one session, groups them per session, and sums the registered, found, extra and
 * missing counts, taking location and session details from each group's first row. Only when a
 * cycle is given and rows come back does it fill the view model's labels, counts, details and
 * found percentage. Otherwise it returns empty arrays, and on any exception it logs and returns
 * null.
 */
using System.Data.Entity;
using System.Linq;

namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel
    {
        public static async System.Threading.Tasks.Task<AssetInspector.Logic.ViewModel.Asset.InventoryDashBoardViewModel> GetInventoryDashboard(int? cycle)
        {
            // The type and status names stored in the database act as resource keys, and these
            // managers turn them into display text further down.
            var items = new System.Resources.ResourceManager(typeof(AssetInspector.Resuorces.Lookup.ResAuditingCycleType));
            var states = new System.Resources.ResourceManager(typeof(AssetInspector.Resuorces.Lookup.ResAuditingCycleStatus));
            var res = new AssetInspector.Logic.ViewModel.Asset.InventoryDashBoardViewModel();
            try
            {
                var names = new System.Collections.Generic.List<string>();
                var values = new System.Collections.Generic.List<int>();
                using (AssetInspector.DB.AssetInspectorEntities dbEntity = new AssetInspector.DB.AssetInspectorEntities())
                {
                    // A null cycle makes the predicate match every row, so all sessions are
                    // grouped, but that result is discarded at the check below.
                    var sqlRes = await dbEntity.AuditSessionClassResults.Where(x => ((!cycle.HasValue)
                        || (x.AssetFormAuditSessionID == cycle))).
                        GroupBy(x => x.AssetFormAuditSessionID).
                        Select(group => new
                        {
                            found = "المتواجد",
                            extra = "الزائد",
                            missed = "مفقود",
                            register = "المسجل",
                            foundSum = group.Sum(x => x.TotalAssetFound),
                            extraSum = group.Sum(x => x.NoOfExtra),
                            missedSum = group.Sum(x => x.NoOfMissing),
                            registerSum = group.Sum(x => x.NoOfRegistred),
                            inventLoc = group.FirstOrDefault().Location.LocationName,
                            startDate = group.FirstOrDefault().AssetFormAuditSession.StartDate,
                            endDate = group.FirstOrDefault().AssetFormAuditSession.EndDate,
                            type = group.FirstOrDefault().AssetFormAuditSession.LTAuditSessionType.AuditSessionTypeName,
                            state = group.FirstOrDefault().AssetFormAuditSession.LTAuditSessionStatu.AuditSessionStatusName,
                            formID = group.FirstOrDefault().AssetFormAuditSession.AssetFormAuditSessionID
                        }).
                        ToListAsync();
                    // With no cycle, the query still runs, but the response carries empty arrays
                    // and no session details.
                    if (cycle.HasValue && sqlRes.Count() > 0)
                    {
                        // The filter on one session id yields at most one group, so the arrays end
                        // up with four entries ordered registered, found, extra, missing.
                        foreach (var item in sqlRes)
                        {
                            names.Add(item.register.ToString());
                            names.Add(item.found.ToString());
                            names.Add(item.extra.ToString());
                            names.Add(item.missed.ToString());
                            values.Add(item.registerSum);
                            values.Add(item.foundSum);
                            values.Add(item.extraSum);
                            values.Add(item.missedSum);
                        }
                        res.FormNo = sqlRes.FirstOrDefault().formID.ToString();
                        res.StartDate = sqlRes.FirstOrDefault().startDate.ToString("dd-MM-yyyy");
                        // An open session with no end date shows "-".
                        res.EndDate = sqlRes.FirstOrDefault().endDate.HasValue ? sqlRes.FirstOrDefault().endDate.Value.ToString("dd-MM-yyyy") : "-";
                        res.InventoryLocation = sqlRes.FirstOrDefault().inventLoc.ToString();
                        res.InventoryType = items.GetString(sqlRes.FirstOrDefault().type.ToString());
                        res.InventoryState = states.GetString(sqlRes.FirstOrDefault().state.ToString());
                        // The sums are converted to decimal so the percentage keeps its fraction
                        // before rounding; e.g. found 45 and registered 60 give 4500 / 60 = 75.
                        decimal found = decimal.Parse(sqlRes.Select(x => x.foundSum).FirstOrDefault().ToString());
                        decimal register = decimal.Parse(sqlRes.Select(x => x.registerSum).FirstOrDefault().ToString());
                        // Zero registered yields 0 rather than dividing by zero; decimal
                        // Math.Round rounds midpoints to even, so 12.5 becomes 12.
                        res.Persantage = register == 0 ? 0 : System.Math.Round(found * 100 / register, 0);
                    }
                    res.ItemsName = names.ToArray();
                    res.ItemsValue = values.ToArray();
                    return res;
                }
            }
            catch (System.Exception ex)
            {
                // Callers must handle null, which marks a failure here, as opposed to empty
                // arrays.
                AssetInspector.DB.Operation.AddSystemBug(ex, "AssetStatisticsModel.GetInventoryDashboard", "AssetInspector.Mobile.Server", "System");
                return null;
            }
        }
    }
}
