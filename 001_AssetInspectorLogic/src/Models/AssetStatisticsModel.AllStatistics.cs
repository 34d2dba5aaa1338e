/*
 * Gathers equipment, gear, depreciation, inspection and maintenance figures into one statistics
 * view model, using a single database context for every query.
 */
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel.Asset;
using System;
using System.Data.SqlClient;
using System.Threading.Tasks;
using System.Transactions;
using AssetInspector.Logic.Model;

namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel
    {
        public async static Task<AssetStatisticsViewModel> GetAllStatistics()
        {
            var result = new AssetStatisticsViewModel();

            // All five queries share this context, which is disposed before the result is
            // returned.
            using (var db = new AssetInspectorEntities())
            {
                // Each query is awaited before the next one starts, so they run one after another
                // on the same context.
                result.EquipmentViewModel = await AssetModel.GetEquipmentCount(db);
                result.GearViewModel = await AssetModel.GetGearCount(db);
                result.DepreciationReport = await AssetModel.GetDepreciationPercentageReport(db);
                result.InspectionReport = await AssetModel.GetInspectionReport(db);
                result.MaintenanceReport = await AssetModel.GetMaintenanceReport(db);
            }

            return result;
        }
    }
}
