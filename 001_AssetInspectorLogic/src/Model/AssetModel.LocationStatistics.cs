/*
 * Builds per-class asset counts for each non-deleted location whose parent is a top-level
 * location, one with no parent. Two queries load those locations and asset counts pre-grouped by
 * location and class. The asset query leaves out removed assets and assets in destroyed states. In
 * memory, each location then sums its own rows and its descendants' rows by class, and the
 * per-location lists are concatenated.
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
    public static partial class AssetModel
    {
        #region In Use
        public static async Task<List<GeneralLocationViewModel>> GetLocationStatisticData()
        {
            using (AssetInspectorEntities _context = new AssetInspectorEntities())
            {
                // The method only reads, so change detection and save validation are turned off,
                // and the grouped query gets 120 seconds.
                _context.Database.CommandTimeout = 120;
                _context.Configuration.AutoDetectChangesEnabled = false;
                _context.Configuration.ValidateOnSaveEnabled = false;

                string ImageBaseURL = PhotoBasePath;
                List<GeneralLocationViewModel> records = new List<GeneralLocationViewModel>();

                var DestroyedStateList = SystemKeys.DestroyAssetStateList;
                // Not executed here; it is composed into the next query as a subquery.
                var TopLevelLocationIDList = _context.Locations.Where(e => e.ParentLocationID == null);

                // AssetCount is set to zero and never read afterwards; these rows only supply id,
                // name and path for the loop below.
                var locations = await _context.Locations
                            .Where(e => !e.IsDeleted && e.ParentLocationID != null && TopLevelLocationIDList.Any(x => x.LocationID == e.ParentLocationID))
                            .Select(e => new LocationQuantity
                            {
                                AssetCount = 0,
                                LocationId = e.LocationID,
                                LocationName = e.LocationName,
                                LocationParentPath = e.LocationParentPath
                            }).ToListAsync();



                // Assets whose location has no parent, meaning those placed directly on a
                // top-level location, are excluded, so they count toward no location.
                var assets = await _context.Assets
                    .Include("Location")
                    .Include("AssetsClassfication")
                    .Where(e => e.Location.ParentLocationID != null && e.IsRemoved == false && !DestroyedStateList.Contains(e.AssetStateID))
                    .GroupBy(e => new
                    {
                        e.LocationID,
                        e.Location.LocationParentPath,
                        e.AssetsClassfication.ClassName,
                        e.AssetsClassfication.ParentClassPath,
                        e.AssetsClassfication.ClassID,
                        e.AssetsClassfication.ClassCode,
                        e.AssetsClassfication.ClassImage
                    })
                    .Select(e => new GeneralLocationViewModel
                    {
                        AssetCount = e.Count(),
                        ClassId = e.Key.ClassID,
                        ClassName = e.Key.ClassName,
                        ClassCode = e.Key.ClassCode,
                        ClassPhoto = ImageBaseURL + e.Key.ClassImage,
                        ParentClassPath = e.Key.ParentClassPath,
                        LocationId = e.Key.LocationID,
                        LocationParentPath = e.Key.LocationParentPath
                    })
                    .ToListAsync();

                foreach (var _location in locations)
                {
                    // A row matches if it belongs to this location or its location's parent path
                    // contains "/id/". With id 7, the path "/1/7/12/" matches, while the slashes
                    // stop id 17 from matching. Matching rows are summed per class.
                    var returns = assets.Where(e => (e.LocationId == _location.LocationId || (!string.IsNullOrEmpty(e.LocationParentPath) && e.LocationParentPath.Contains("/" + _location.LocationId + "/")))).GroupBy(e => new { e.ClassId, e.ClassName, e.ClassCode, e.ClassPhoto, e.ParentClassPath }, (key, group) => new GeneralLocationViewModel
                    {
                        AssetCount = group.Sum(e => e.AssetCount),
                        ClassId = key.ClassId,
                        ClassName = key.ClassName,
                        ClassCode = key.ClassCode,
                        ClassPhoto = key.ClassPhoto,
                        ParentClassPath = key.ParentClassPath,
                        LocationId = _location.LocationId,
                        LocationName = _location.LocationName,
                        LocationParentPath = _location.LocationParentPath
                    });

                    // Lazy; sorting and grouping run when AddRange enumerates, giving each
                    // location's classes by descending count.
                    returns = returns.OrderByDescending(e => e.AssetCount);

                    records.AddRange(returns);
                }

                // Empty if no qualifying locations exist; a location with no matching assets adds
                // no rows.
                return records;
            }
        }
        #endregion
    }

}
