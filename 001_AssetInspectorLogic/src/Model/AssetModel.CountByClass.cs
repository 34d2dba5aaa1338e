/*
 * Counts, for each top-level asset classification, the assets that are neither removed nor in a
 * destroyed state, and sums their quantities. It returns only classes that have assets, with the
 * largest count first. It loads the undeleted root classes, groups assets by class id in one
 * query, and then passes each root class and the grouped rows to CountClassificationAssets in
 * parallel.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetModel
    {
        public static async Task<List<ClassificationQuantity>> GetAssetsCountByClass()
        {
            List<ClassificationQuantity> result;
            using (AssetInspectorEntities assetInspectorEntities = new AssetInspectorEntities())
            {
                string ImageBaseURL = AssetModel.PhotoBasePath;
                // Allows the grouping query up to 120 seconds; change tracking and save validation
                // are turned off because nothing is saved.
                assetInspectorEntities.Database.CommandTimeout = 120;
                assetInspectorEntities.Configuration.AutoDetectChangesEnabled = false;
                assetInspectorEntities.Configuration.ValidateOnSaveEnabled = false;
                // Only undeleted classes with no parent are loaded, each starting with zero
                // totals; the photo URL is the base path joined to the stored image name.
                List<ClassificationQuantity> list = await (from e in assetInspectorEntities.AssetsClassfications
                                                           where !e.IsDeleted && !e.ParentClassID.HasValue
                                                           select new ClassificationQuantity
                                                           {
                                                               AssetCount = 0,
                                                               AssetQuantity = 0.0,
                                                               ClassId = e.ClassID,
                                                               ClassName = e.ClassName,
                                                               ClassPhoto = ImageBaseURL + e.ClassImage
                                                           }).ToListAsync<ClassificationQuantity>();
                List<int> DestroyedStateList = SystemKeys.DestroyAssetStateList;
                // Returns one row per asset class id, carrying the count, the quantity sum and the
                // ParentClassPath of the group's first asset.
                var ClassListCount = await assetInspectorEntities.Assets
                    .Where(e => !e.IsRemoved && !DestroyedStateList.Contains(e.AssetStateID))
                    .Include("AssetsClassfication")
                    .GroupBy(e => e.AssetClassID, (key, group) => new
                    {
                        ClassID = key,
                        ClassCount = group.Count(),
                        ClassQauntity = group.Sum(e => e.Quantity),
                        ParentClassPath = group.FirstOrDefault().AssetsClassfication.ParentClassPath
                    }).ToListAsync();
                // Each root class object gets its own call, and every call receives the whole
                // grouped list.
                Parallel.ForEach(list, classification => CountClassificationAssets(classification, ClassListCount));
                // Drops roots whose count stayed zero; for example, counts 5, 0 and 12 come out as
                // 12 then 5.
                result = list.Where(e => e.AssetCount > 0).OrderByDescending(e => e.AssetCount).ToList();
            }
            return result;
        }
    }
}
