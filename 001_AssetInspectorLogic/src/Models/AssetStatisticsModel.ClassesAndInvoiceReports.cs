/*
 * Builds read-only statistics for asset reports from the database: asset counts per class, invoice
 * sales weights, branch stock weights and sales per class. Each public method opens its own
 * context, raises the command timeout to 120 seconds, turns off change detection and validation,
 * runs its queries and shapes the rows into view models. The class and location hierarchies are
 * stored as slash-delimited ID paths, and a descendant is found by looking for the substring
 * "/id/" in its path. The methods share no state, so they can be called in any order.
 */
using AssetInspector.DB;
using AssetInspector.Logic.ViewModel;
using AssetInspector.Logic.ViewModel.Asset;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace AssetInspector.Logic.Models
{
    public static partial class AssetStatisticsModel
    {
        /// <summary>
        /// Returns the classes one level down with their asset counts, leaving out classes with a
        /// count of zero and ordering the rest from most assets to fewest.
        /// </summary>
        public static async Task<List<ClassificationQuantity>> GetClassficationCount()
        {
            using (var db = new AssetInspectorEntities())
            {
                db.Database.CommandTimeout = 120;// بالثانية
                db.Configuration.AutoDetectChangesEnabled = false;// عند استخدام first or default
                db.Configuration.ValidateOnSaveEnabled = false;// validation  لان الاستعلام عن بيانات فقط وهي

                var ServerImagePath = ConfigurationManager.AppSettings.Get("Schema") + "://" + ConfigurationManager.AppSettings.Get("ServerName") + "/" + ConfigurationManager.AppSettings.Get("AppName") + "/Images/AssetsClassfication/";

                // Keeps only classes whose ParentClassPath holds nothing but their own
                // ParentClassID, e.g. a class with ParentClassID 4 and path "/4/". Counts start at
                // 0 and are filled in below.
                var classList = await db.AssetsClassfications.Where(e => e.ParentClassPath == "/" + e.ParentClassID + "/").Select(e => new ClassificationQuantity
                {
                    AssetCount = 0,
                    ClassId = e.ClassID,
                    ClassName = e.ClassName,
                    ClassPhoto = ServerImagePath + e.ClassImage,
                    ClassCode = e.ClassCode,

                }).ToListAsync();

                // One row per asset class with the number of non-removed assets in it. All assets
                // in a group share one class, so the first asset's class path stands for the whole
                // group.
                var classListCount = await db.Assets.Include("AssetsClassfication").Where(e => !e.IsRemoved).GroupBy(e => e.AssetClassID, (key, group) => new
                {
                    ClassID = key,
                    ClassCount = group.Count(),
                    ParentClassPath = group.FirstOrDefault().AssetsClassfication.ParentClassPath,
                }).ToListAsync();

                // Each iteration writes only its own element's AssetCount and only reads
                // classListCount, so the loop bodies do not interfere.
                Parallel.ForEach(classList, (e) =>
                {
                    // This sums the asset counts of the class groups from classListCount whose path
                    // contains "/ClassId/". For example, two child classes with 5 and 9 assets
                    // give 14.
                    e.AssetCount = classListCount.Where(c => c.ParentClassPath != null && c.ParentClassPath.Contains("/" + e.ClassId + "/")).Sum(c => c.ClassCount);
                });

                // StockAssets runs the same counting but returns every class unfiltered and
                // unsorted.
                return classList.Where(e => e.AssetCount > 0).OrderByDescending(e => e.AssetCount).ToList();
            }
        }

        /// <summary>
        /// Builds graph data for invoices whose FromDate falls in the range, optionally narrowed by
        /// asset type category, asset type and location. It returns one series per sales type plus
        /// the weight totals.
        /// </summary>
        public static async Task<InvoiceSalesStatisticsViewModel> ReportInvoiceSales(DateTime fromDate, DateTime toDate, int? AssetTypeCategoryID = null, int? AssetTypeID = null, int? LocationID = null)
        {
            using (var db = new AssetInspectorEntities())
            {
                db.Database.CommandTimeout = 120;// بالثانية
                db.Configuration.AutoDetectChangesEnabled = false;// عند استخدام first or default
                db.Configuration.ValidateOnSaveEnabled = false;// validation  لان الاستعلام عن بيانات فقط وهي

                // Moves toDate to the last second of its day so invoices on the final day are
                // included, e.g. a toDate at midnight becomes 23:59:59 of the same day.
                toDate = toDate.AddHours(23).AddMinutes(59).AddSeconds(59);

                var view = new InvoiceSalesStatisticsViewModel();

                var salesTypes = await db.AssetSalesTypes.Where(e => !e.IsRemoved).OrderBy(e => e.RowNumber).Select(e => e.Title).ToListAsync();

                // The date filter runs in SQL and the optional filters run in memory, because the
                // ID lists are stored as comma-separated text.
                var invoiceSales = await db.AssetInvoices.Where(e => !e.IsRemoved && e.FromDate >= fromDate && e.FromDate <= toDate).ToListAsync();
                if (AssetTypeCategoryID != null)
                {
                    // An invoice with "3,7,12" matches category 7. Any entry that is not an
                    // integer makes int.Parse throw.
                    invoiceSales = invoiceSales.Where(e => e.AssetTypeCategoryIDs != null && e.AssetTypeCategoryIDs.Split(',').Select(int.Parse).ToList().Contains(AssetTypeCategoryID.Value)).ToList();
                }
                if (AssetTypeID != null)
                {
                    invoiceSales = invoiceSales.Where(e => e.AssetTypeIDs != null && e.AssetTypeIDs.Split(',').Select(int.Parse).ToList().Contains(AssetTypeID.Value)).ToList();
                }
                if (LocationID != null)
                {
                    // Collects every non-removed location with this ID in its parent path, then
                    // adds the location itself, so invoices at the location or anywhere below it
                    // are kept.
                    var locationIDs = await db.Locations.Where(e => !e.IsRemoved && e.LocationParentPath.Contains("/" + LocationID + "/")).Select(e => e.LocationID).ToListAsync();
                    locationIDs.Add(LocationID.Value);

                    invoiceSales = invoiceSales.Where(e => locationIDs.Contains(e.AssetLocID)).ToList();
                }

                // The label list and the three value lists are all taken from invoiceSales in the
                // same order, so index i refers to the same invoice in each of them. Missing
                // amounts count as 0.
                view.LabelList = invoiceSales.Select(e => e.AssetInvoiceNum).ToList();
                var saleCountList = invoiceSales.Select(e => e.AssetCount ?? 0).ToList();
                var saleNetWeigthList = invoiceSales.Select(e => e.AssetNetWeigth ?? 0).ToList();
                var saleTotalWeigthList = invoiceSales.Select(e => e.AssetTotalWeigth ?? 0).ToList();
                decimal totalWeigth = 0;
                decimal totalNetWeigth = 0;
                decimal totalQuantity = 0;
                var dataList = new List<DateGraphViewModel>();

                // Sales types follow RowNumber order. The first type is shown as net weight and
                // every later type as total weight. With no sales types, DataList is empty and all
                // totals stay 0.
                for (int sale = 0; sale < salesTypes.Count; sale++)
                {
                    var data = new DateGraphViewModel();
                    var saleTitle = salesTypes[sale];
                    data.label = saleTitle;
                    // Only the first series sets the net weight and quantity totals, so they cover
                    // all filtered invoices.
                    if (sale == 0)
                    {
                        data.data = saleNetWeigthList;
                        totalNetWeigth = saleNetWeigthList.Sum();
                        totalQuantity = saleCountList.Sum();
                    }
                    else
                    {
                        // The type at index sale is matched by the marker "s" followed by sale +
                        // 1, e.g. the third type (index 2) looks for "s3" in AssetSaleTypeWeight.
                        // The flags line up with the invoices by index.
                        var countList = invoiceSales.Select(e => e.AssetSaleTypeWeight != null && e.AssetSaleTypeWeight.Contains("s" + (sale + 1))).ToList();
                        // Keeps the total weight of each invoice whose flag at the same index is
                        // true.
                        data.data = saleTotalWeigthList.Where((e, i) => countList.ElementAt(i)).ToList();
                        totalWeigth += data.data.Sum();
                    }
                    dataList.Add(data);
                }

                view.DataList = dataList;
                view.TotalNetWeigth = totalNetWeigth;
                view.TotalWeigth = totalWeigth;
                view.TotalQuantity = totalQuantity;
                // The remainder is the net weight minus the total weight summed over all series
                // after the first.
                view.remain = view.TotalNetWeigth - view.TotalWeigth;
                return view;
            }
        }

        /// <summary>
        /// For each branch, sums the weight of in-store and reserved assets per root class,
        /// covering the branch's sub-locations and each class's descendant classes.
        /// </summary>
        public static async Task<List<BranchStockViewModel>> ReportStatisticsBranchesStock()
        {
            using (var db = new AssetInspectorEntities())
            {
                db.Database.CommandTimeout = 120;// بالثانية
                db.Configuration.AutoDetectChangesEnabled = false;// عند استخدام first or default
                db.Configuration.ValidateOnSaveEnabled = false;// validation  لان الاستعلام عن بيانات فقط وهي

                var branchesList = await db.Locations.Where(e => e.LocationTypeID == (int)Lookup.eLocationType.Branch).Select(e => new BranchStockViewModel
                {
                    BranchID = e.LocationID,
                    BranchName = e.LocationName,
                    BranchCode = e.LocationCode,
                    LocationParentPath = e.LocationParentPath,
                }).ToListAsync();

                // Root classes are those without a ParentClassID. This list serves only as a
                // template for the per-branch copies.
                var topClassList = db.AssetsClassfications.Where(e => !e.ParentClassID.HasValue).Select(e => new StockViewModel
                {
                    ID = e.ClassID,
                    Quantity = 0,
                    Title = e.ClassName,
                }).ToList();

                branchesList.ForEach(branchStock =>
                {
                    // Each branch gets new StockViewModel objects, so setting one branch's
                    // quantities does not change another branch's.
                    branchStock.BranchStock = topClassList.Select(e => new StockViewModel { ID = e.ID, Quantity = e.Quantity, Title = e.Title }).ToList();
                });


                foreach (var branch in branchesList)
                {
                    foreach (var type in branch.BranchStock)
                    {
                        // Quantity holds a weight sum, not a count. Any is checked first, so a
                        // pair with no matching assets gets 0 without running the Sum, and a null
                        // sum also gives 0. Each branch and class pair costs up to two synchronous
                        // queries, e.g. 4 branches by 5 classes makes up to 40.
                        type.Quantity = db.Assets.Any(e => !e.IsRemoved && (e.AssetStateID == (int)eAssetStateID.Instore || e.AssetStateID == (int)eAssetStateID.Reserved) && (e.LocationID == branch.BranchID || e.Location.LocationParentPath.Contains("/" + branch.BranchID + "/")) && (e.AssetClassID == type.ID || e.AssetsClassfication.ParentClassPath.Contains("/" + type.ID + "/"))) ? db.Assets.Where(e => !e.IsRemoved && (e.AssetStateID == (int)eAssetStateID.Instore || e.AssetStateID == (int)eAssetStateID.Reserved) && (e.LocationID == branch.BranchID || e.Location.LocationParentPath.Contains("/" + branch.BranchID + "/")) && (e.AssetClassID == type.ID || e.AssetsClassfication.ParentClassPath.Contains("/" + type.ID + "/"))).Sum(e => e.Weight) ?? 0 : 0;
                    }
                }

                return branchesList;
            }
        }

        public static async Task<AssetSalesStatisticsViewModel> AssetSalesStatistics()
        {
            using (var db = new AssetInspectorEntities())
            {
                db.Database.CommandTimeout = 120;// بالثانية
                db.Configuration.AutoDetectChangesEnabled = false;// عند استخدام first or default
                db.Configuration.ValidateOnSaveEnabled = false;// validation  لان الاستعلام عن بيانات فقط وهي


                // Sales are grouped by the parent class of the sold asset's class. Cancelled sales
                // and sales with no asset or class are left out.
                var branchSaleCountList = await db.AssetFormSaleItems.Include("Asset.AssetsClassfication").Where(e => !e.IsCanceled && e.Asset != null && e.Asset.AssetClassID != null).GroupBy(e => e.Asset.AssetsClassfication.ClassParent.ClassID, (key, group) => new
                {
                    ClassID = key,
                    ClassCount = group.Count(),
                    ClassName = group.Select(c => c.Asset.AssetsClassfication.ClassParent.ClassName).FirstOrDefault(),
                }).ToListAsync();



                // Names and counts come from the same grouped list, so position i in each list
                // refers to the same parent class.
                return new AssetSalesStatisticsViewModel
                {
                    ClassNamesList = branchSaleCountList.Select(e => e.ClassName).ToList(),
                    ClassSaleCountsList = branchSaleCountList.Select(e => e.ClassCount as int?).ToList(),
                };
            }


        }


        /// <summary>
        /// Returns the same classes and counts as GetClassficationCount, but keeps classes with
        /// zero assets and leaves them in database order.
        /// </summary>
        public static async Task<List<ClassificationQuantity>> StockAssets()
        {
            using (var db = new AssetInspectorEntities())
            {
                db.Database.CommandTimeout = 120;// بالثانية
                db.Configuration.AutoDetectChangesEnabled = false;// عند استخدام first or default
                db.Configuration.ValidateOnSaveEnabled = false;// validation  لان الاستعلام عن بيانات فقط وهي

                var ServerImagePath = ConfigurationManager.AppSettings.Get("Schema") + "://" + ConfigurationManager.AppSettings.Get("ServerName") + "/" + ConfigurationManager.AppSettings.Get("AppName") + "/Images/AssetsClassfication/";

                var classList = await db.AssetsClassfications.Where(e => e.ParentClassPath == "/" + e.ParentClassID + "/").Select(e => new ClassificationQuantity
                {
                    AssetCount = 0,
                    ClassId = e.ClassID,
                    ClassName = e.ClassName,
                    ClassPhoto = ServerImagePath + e.ClassImage,
                    ClassCode = e.ClassCode,

                }).ToListAsync();

                var classListCount = await db.Assets.Include("AssetsClassfication").Where(e => !e.IsRemoved).GroupBy(e => e.AssetClassID, (key, group) => new
                {
                    ClassID = key,
                    ClassCount = group.Count(),
                    ParentClassPath = group.FirstOrDefault().AssetsClassfication.ParentClassPath,
                }).ToListAsync();

                Parallel.ForEach(classList, (e) =>
                {
                    e.AssetCount = classListCount.Where(c => c.ParentClassPath != null && c.ParentClassPath.Contains("/" + e.ClassId + "/")).Sum(c => c.ClassCount);
                });

                return classList;
            }
        }

    }
}
