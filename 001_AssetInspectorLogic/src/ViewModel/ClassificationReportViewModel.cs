/*
 * Holds one row of a classification report. ClassificationQuantity carries per-class figures:
 * asset count, quantity, weight, extra cost, original and current price and depreciation rate,
 * together with the class's codes, names and parent path. ClassificationReportViewModel adds the
 * location the row belongs to. The full names are computed on every read: each chooses between the
 * plain and the En name by CultureHelper.IsRighToLeft, then passes that name, the parent path and
 * the same flag to Operation to build the full name. Column labels come from the resource classes
 * named in the Display attributes.
 */
using System.ComponentModel.DataAnnotations;
using System.Resources;
using System.Text;
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Lookup;

namespace AssetInspector.Logic.ViewModel
{
    public class ClassificationQuantity
    {
        public int ClassId { get; set; }

        [Display(Name = "AssetCount", ResourceType = typeof(ResAsset))]
        public int AssetCount { get; set; }
        [Display(Name = "Quantity", ResourceType = typeof(ResAsset))]
        public double AssetQuantity { get; set; }

        [Display(Name = "AssetWieght", ResourceType = typeof(ResAsset))]
        public decimal AssetWeight { get; set; }
        [Display(Name = "ExteraCost", ResourceType = typeof(Resuorces.Reports.RegistrationForm))]
        public decimal AssetExteraCost { get; set; }

        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string ClassName { get; set; }

        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string ClassNameEn { get; set; }
        [Display(Name = "ClassCode", ResourceType = typeof(ResAsset))]
        public string ClassCode { get; set; }

        public string ParentClassPath { get; set; }

        [Display(Name = "AssetClassPhoto", ResourceType = typeof(ResAsset))]
        public string ClassPhoto { get; set; }

        /// <summary>
        /// ClassName is used when IsRighToLeft returns true or ClassNameEn is null or empty;
        /// otherwise ClassNameEn is used. For example, with the flag false, ClassName "A" and
        /// ClassNameEn "B", the values "B", ParentClassPath and false go to
        /// Operation.GetFullClassName.
        /// </summary>
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string FullClassName
        {
            get
            {
                bool isEnCulture = CultureHelper.IsRighToLeft();
                string _ClassName = isEnCulture || string.IsNullOrEmpty(ClassNameEn) ? ClassName : ClassNameEn;

                return Operation.GetFullClassName(ParentClassPath, _ClassName, isEnCulture);
            }
        }

        [Display(Name = "OriginalAssetsPrice", ResourceType = typeof(ResAsset))]
        public double OriginalAssetsPrice { get; set; }
        [Display(Name = "CurrentAssetsPrice", ResourceType = typeof(ResAsset))]
        
        public double CurrentAssetsPrice { get; set; }
        [Display(Name = "DepreciationRate", ResourceType = typeof(ResAsset))]

        public double DepreciationRate { get; set; }

        public AssetsClassfication AssetClass { get; set; }
        public int AssetCountPerClass { get; set; }
    }

    public class ClassificationReportViewModel : ClassificationQuantity
    {
        public int LocationId { get; set; }

        public string LocationCode { get; set; }

        public int LocationTypeID { get; set; }
        /// <summary>
        /// Looks LocationTypeKey up in ResLocationType through a new ResourceManager on each read.
        /// A null or empty key returns ResCommon.Error instead, and a key the resources lack yields
        /// null.
        /// </summary>
        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public string LocationTypeName
        {
            get
            {
                if (!string.IsNullOrEmpty(LocationTypeKey))
                {
                    ResourceManager rm = new ResourceManager(typeof(ResLocationType));
                    return rm.GetString(LocationTypeKey);
                }
                return ResCommon.Error;
            }
        }

        public string LocationTypeKey { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationName { get; set; }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationNameEn { get; set; }


        public string LocationParentPath { get; set; }

        /// <summary>
        /// Makes the same choice as FullClassName, here between LocationName and LocationNameEn,
        /// and passes the result with LocationParentPath to Operation.GetFullLocationName.
        /// </summary>
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string FullLocationName
        {
            get
            {
                bool isEnCulture = CultureHelper.IsRighToLeft();
                string _LocationName = isEnCulture || string.IsNullOrEmpty(LocationNameEn) ? LocationName : LocationNameEn;
                return Operation.GetFullLocationName(LocationParentPath, _LocationName, isEnCulture);

            }
        }
    }
}
