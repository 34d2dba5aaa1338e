/*
 * Builds a report of how many assets, how much total weight and how much extra cost fall under
 * each pairing of location and asset class. Assets are filtered by the shared search predicate,
 * turned into one row per asset, grouped by location and class fields, summed per group, and
 * sorted so the groups with the most assets come first. Each call opens and disposes its own
 * database context.
 */
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using Z.EntityFramework.Plus;

namespace AssetInspector.Logic.Model
{
    public static partial class AssetModel
    {
        /// <summary>
        /// The filter arguments and UserID are handed unchanged to Predicates.SearchAssetCriteria,
        /// which decides which assets enter the report.
        /// </summary>
        public static List<ClassificationReportViewModel> getClassificationReport(SearchViewModel Model, 
            bool? HasGuadern, bool? PendingState, bool InculdDestroyedAsset, int UserID)
        {
            using (AssetInspectorEntities _DBContext = new AssetInspectorEntities())
            {
                // Gives the grouped query up to 120 seconds to run.
                _DBContext.Database.CommandTimeout = 120;
                // The context is only read and never saved, so change tracking and save validation
                // are switched off.
                _DBContext.Configuration.AutoDetectChangesEnabled = false;
                _DBContext.Configuration.ValidateOnSaveEnabled = false;
                // ClassPhoto is built inside the query as this base path plus the class image.
                // Because every row uses the same base path, it does not split any group.
                string imageBaseURL = PhotoBasePath;

                // Each asset row starts with AssetCount 0, which the grouping replaces with
                // g.Count(). A missing weight counts as 0. Extra cost is unit cost times weight
                // only when both values exist, so 2.5 and 4 give 10, and otherwise it is 0. The
                // name, code, path and type fields in the key come from the same location and
                // class, so groups match LocationId and ClassId pairs.
                var query = _DBContext.Assets.Where(Predicates.SearchAssetCriteria(Model, HasGuadern, PendingState, InculdDestroyedAsset, _DBContext, UserID))
                    .Select(Key => new ClassificationReportViewModel
                    {
                        AssetCount = 0,
                        AssetWeight = Key.Weight ?? 0,
                        AssetExteraCost = (Key.AssetPrice.ExtraUnitCost.HasValue && Key.Weight.HasValue) ? (Key.AssetPrice.ExtraUnitCost.Value * Key.Weight.Value) : 0,
                        LocationId = Key.LocationID,
                        ClassId = Key.AssetClassID,
                        ClassName = Key.AssetsClassfication.ClassName,
                        ClassNameEn = Key.AssetsClassfication.ClassNameEn,
                        ClassCode = Key.AssetsClassfication.ClassCode,
                        ClassPhoto = imageBaseURL + Key.AssetsClassfication.ClassImage,
                        ParentClassPath = Key.AssetsClassfication.ParentClassPath,
                        LocationParentPath = Key.Location.LocationParentPath,
                        LocationTypeID = Key.Location.LocationTypeID.Value,
                        LocationTypeKey = Key.Location.LTLocationType.LocationTypeText,
                        LocationCode = Key.Location.LocationCode,
                        LocationName = Key.Location.LocationName,
                        LocationNameEn = Key.Location.LocationNameEn
                    }).GroupBy(
                             Key => new
                             {
                                 Key.LocationId,
                                 Key.LocationCode,
                                 Key.LocationName,
                                 Key.LocationNameEn,
                                 Key.LocationParentPath,
                                 Key.LocationTypeID,
                                 Key.LocationTypeKey,
                                 Key.ClassId,
                                 Key.ClassName,
                                 Key.ClassNameEn,
                                 Key.ParentClassPath,
                                 Key.ClassPhoto,
                                 Key.ClassCode

                             }
                        , (Key, g) =>
                        new ClassificationReportViewModel
                        {
                            AssetCount = g.Count(),
                            AssetWeight = g.Sum(e => e.AssetWeight),
                            AssetExteraCost = g.Sum(e => e.AssetExteraCost),
                            LocationId = Key.LocationId,
                            ClassId = Key.ClassId,
                            ClassName = Key.ClassName,
                            ClassNameEn = Key.ClassNameEn,
                            ClassCode = Key.ClassCode,
                            ClassPhoto = Key.ClassPhoto,
                            ParentClassPath = Key.ParentClassPath,

                            LocationParentPath = Key.LocationParentPath,
                            LocationTypeID = Key.LocationTypeID,
                            LocationTypeKey = Key.LocationTypeKey,
                            LocationCode = Key.LocationCode,
                            LocationName = Key.LocationName,
                            LocationNameEn = Key.LocationNameEn,
                        }).OrderByDescending(e => e.AssetCount).ToList();

                // ToList ran the query inside the using block, so the returned list does not need
                // the disposed context.
                return query;
            }

        }
    }
}
