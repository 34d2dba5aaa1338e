/*
 * Builds the process dashboard data from the asset transaction logs. GetData first gets
 * per-process-type transaction counts from GetProcessDistributionComponent, then gets recent
 * transactions from GetAssetProcessHistory, and from those transactions' State flags derives
 * success and fail counts with their percentages. Each query opens and disposes its own
 * AssetInspectorEntities context. A null argument to GetData is passed on as 0, which
 * GetAssetProcessHistory treats as no process-type filter.
 */
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel.Asset;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using Resources = AssetInspector.Resuorces.Resources;

namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel
    {
        public static async Task<List<ProcessTypesListViewModel>> GetProcessDistributionComponent()
        {
            using (var entities = new AssetInspectorEntities())
            {
                // Leaves out logs with ProcessTypeID 0 or 13. Grouping by the ID together with the
                // lookup's ProcessTypKey gives each group its display name. Groups come back
                // largest count first.
                var query = entities.AssetTransactionLogs
               .Where(x => x.ProcessTypeID != 0 && x.ProcessTypeID != 13)
                    .GroupBy(e => new { e.ProcessTypeID, e.LTProcessType.ProcessTypKey })
                    .Select(e => new ProcessTypesListViewModel
                    {
                        ProcessId = e.Key.ProcessTypeID, ProcessName = e.Key.ProcessTypKey.ToString(),
                        Count = e.Count()
                    }).OrderByDescending(e => e.Count);

                // The query runs here, inside the using block, so it finishes before the context
                // is disposed.
                var value = await query.ToListAsync();

                return value;
            }
        }
        public static async Task<ProcessDashBoardViewModel> GetData(int? value)
        {
            ProcessDashBoardViewModel data = new ProcessDashBoardViewModel();

            using (var entities = new AssetInspectorEntities())
            {
                var manager = new System.Resources.ResourceManager("AssetInspector.Resources.Resources", typeof(Resources.Resources).Assembly);
                // Null becomes 0 here, so the history covers every process type. Both branches
                // load the same distribution list.
                if (value == null)
                {
                    data.ProcessTypes = await GetProcessDistributionComponent();
                    data.ProcessInfo = await GetAssetProcessHistory(0);

                }
                else
                {
                    data.ProcessTypes = await GetProcessDistributionComponent();
                    data.ProcessInfo = await GetAssetProcessHistory((int)value);
                }



                // An empty history leaves ProcessStatus without entries, and it also keeps the
                // division below away from an empty set.
                if (data.ProcessInfo.Any())
                {
                    var passCount = data.ProcessInfo.Where(e => e.State == true).ToList().Count();
                    var failCount = data.ProcessInfo.Where(e => e.State == false).ToList().Count();

                    // The ratio is rounded to two decimals before it is scaled. For example, 2
                    // passes and 1 fail give 0.67 * 100, about 67.
                    data.ProcessStatus.Add(new ProcessStatusViewModel
                    {
                        Value = "Success", Count = passCount,
                        Precentage = Math.Round((double)passCount / (passCount + failCount),2) * 100
                    });
                    // Fail is computed as 100 minus the success figure, so the two percentages add
                    // up to 100. In the example above it is about 33.
                    data.ProcessStatus.Add(new ProcessStatusViewModel
                    {
                        Value = "Fail", Count = failCount,
                        Precentage = 100 - Math.Round((double)passCount / (passCount + failCount),2) * 100
                    });
                }
            }
            return data;
        }

        private static async Task<ProcessInfoViewModel[]> GetAssetProcessHistory(int value)
        {
            using (var entities = new AssetInspectorEntities())
            {
                // A value of 0 turns the filter into true, so every log matches. The newest 100
                // logs by TransactionDate are kept.
                var query = entities.AssetTransactionLogs
                    .Where(e => value != 0 ? e.ProcessTypeID == value : true)
                    .Select(e => new ProcessInfoViewModel
                    {
                        TransactionId = e.AddTransactionID,
                        TransactionDate = e.TransactionDate,
                        TransactionProcessTypeKey = e.LTProcessType != null ? e.LTProcessType.ProcessTypKey : "FW_TRANSACTION_AUTHENTICATION",
                        Color = e.LTProcessType != null ? e.LTProcessType.TableColor : "grey",
                        Note = e.Notes,
                        State = e.Stage,
                        AssetId = e.AssetDetailID,
                        SerialNo=e.AssetDetail!=null?e.AssetDetail.SerialNo:"",
                        QrCode = e.AssetDetail != null ? e.AssetDetail.AssetQRCode : "",

                    })
                    .OrderByDescending(e => e.TransactionDate)
                    .Take(100);

                var value2 = await query.ToListAsync();

                // Runs only when the first query found nothing. A second context then asks for the
                // newest 20 logs with exactly this ProcessTypeID that also have an AssetDetail.
                if (!value2.Any())
                {
                    using (var entities2 = new AssetInspectorEntities())
                    {
                        var query2 = entities2.AssetTransactionLogs
                        .Where(e => e.ProcessTypeID == value && e.AssetDetail!=null)
                        .Select(e => new ProcessInfoViewModel
                        {
                            TransactionId = e.AddTransactionID,
                            TransactionDate = e.TransactionDate,
                            TransactionProcessTypeKey = e.LTProcessType != null ? e.LTProcessType.ProcessTypKey : "FW_TRANSACTION_AUTHENTICATION",
                            Color = e.LTProcessType != null ? e.LTProcessType.TableColor : "grey",
                            Note = e.Notes,
                            State = e.Stage,
                            AssetId = e.AssetDetailID,
                            SerialNo = e.AssetDetail != null ? e.AssetDetail.SerialNo : "",
                            QrCode = e.AssetDetail != null ? e.AssetDetail.AssetQRCode : "",

                        })
                        .OrderByDescending(e => e.TransactionDate)
                        .Take(20);

                        value2 = await query2.ToListAsync();
                    }
                }

                // Returns either the first result or the fallback result, as an array.
                return value2.ToArray();
            }

        }
    }
}
