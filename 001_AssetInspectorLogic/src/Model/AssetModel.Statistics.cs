/*
 * Counts live assets as equipment or gear, reports depreciation per depreciating class, and counts
 * the live assets per class that have an audit row or are in maintenance. Every public method
 * starts from LiveAssets, so each figure leaves out removed assets and assets whose state is in
 * SystemKeys.DestroyAssetStateList. The audit and maintenance reports then go through
 * CountPerClass, while the depreciation report groups and sums on its own. All queries run on the
 * Context the caller passes in, and none of them disposes it.
 */
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Model
{
    // The figures of AssetStatisticsModel.GetAllStatistics; only live assets (not removed, not destroyed) count.
    public static partial class AssetModel
    {
        // Equipment: live assets whose class is not an accessory class.
        public static Task<int> GetEquipmentCount(AssetInspectorEntities Context)
        {
            return LiveAssets(Context).CountAsync(e => !e.AssetsClassfication.IsAccessory);
        }

        // Gear: live assets whose class is an accessory class.
        public static Task<int> GetGearCount(AssetInspectorEntities Context)
        {
            return LiveAssets(Context).CountAsync(e => e.AssetsClassfication.IsAccessory);
        }

        // Per depreciating class: book value, value before depreciation and the depreciated percentage.
        public static async Task<List<ClassificationQuantity>> GetDepreciationPercentageReport(AssetInspectorEntities Context)
        {
            // Grouping on both ID and name gives one row per class. A Sum over nullable values
            // yields null when a class has no values, hence the ?? 0. The sums run in the
            // database, and the percentages below are worked out in memory after ToListAsync.
            var classes = await LiveAssets(Context).Where(e => e.AssetsClassfication.ShouldDepreciate)
                .GroupBy(e => new { e.AssetsClassfication.ClassID, e.AssetsClassfication.ClassName })
                .Select(g => new { g.Key.ClassID, g.Key.ClassName, Count = g.Count(), BookValue = g.Sum(e => e.NetBookValue) ?? 0, Depreciated = g.Sum(e => e.AccumilatedDepAmount) ?? 0 })
                .ToListAsync();
            // The original price is book value plus accumulated depreciation, and the rate is
            // depreciation over that total: book 600 and depreciated 400 give an original 1000 and
            // a rate of 40.00. A class whose total is 0 gets rate 0 rather than a division by
            // zero. The list is sorted by rate, highest first.
            return classes.Select(e => new ClassificationQuantity
            {
                ClassId = e.ClassID,
                ClassName = e.ClassName,
                AssetCount = e.Count,
                CurrentAssetsPrice = (double)e.BookValue,
                OriginalAssetsPrice = (double)(e.BookValue + e.Depreciated),
                DepreciationRate = e.BookValue + e.Depreciated == 0 ? 0 : (double)Math.Round(e.Depreciated * 100 / (e.BookValue + e.Depreciated), 2)
            }).OrderByDescending(e => e.DepreciationRate).ToList();
        }

        // Per class, the live assets with an undeleted audit (inspection) row.
        public static Task<List<ClassificationQuantity>> GetInspectionReport(AssetInspectorEntities Context)
        {
            // Any makes an asset count once, however many undeleted audit rows it has.
            return CountPerClass(LiveAssets(Context).Where(e => Context.AssetInventories.Any(i => i.AssetID == e.AssetID && !i.IsDeleted)));
        }

        // Per class, the live assets now in maintenance.
        public static Task<List<ClassificationQuantity>> GetMaintenanceReport(AssetInspectorEntities Context)
        {
            return CountPerClass(LiveAssets(Context).Where(e => e.IsInMaintenance));
        }

        private static IQueryable<Asset> LiveAssets(AssetInspectorEntities Context)
        {
            // The list is copied to a local so EF reads it as a value and turns Contains into a
            // membership test on AssetStateID.
            var DestroyedStateList = SystemKeys.DestroyAssetStateList;
            return Context.Assets.Where(e => !e.IsRemoved && !DestroyedStateList.Contains(e.AssetStateID));
        }

        private static Task<List<ClassificationQuantity>> CountPerClass(IQueryable<Asset> assets)
        {
            // Only classes with at least one matching asset appear, and no price fields are filled
            // here; the largest counts come first.
            return assets.GroupBy(e => new { e.AssetsClassfication.ClassID, e.AssetsClassfication.ClassName })
                         .Select(g => new ClassificationQuantity { ClassId = g.Key.ClassID, ClassName = g.Key.ClassName, AssetCount = g.Count() })
                         .OrderByDescending(e => e.AssetCount).ToListAsync();
        }
    }
}
