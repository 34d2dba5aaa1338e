/*
 * Describes one audited asset for display and validation. Stored fields come from the caller, and
 * the read-only properties derive text from them on each read. They give a padded asset code, a
 * joined tag string, and full class and location paths built by Operation with the current
 * right-to-left setting. They also give localized names looked up by key in resource files, which
 * fall back to the shared error text when a key is empty. Validator attributes sit on LocationID,
 * AssetStateID and ClassID.
 */
using AssetInspector.Common;
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Logic.Validator;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Lookup;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Resources;

namespace AssetInspector.Logic.ViewModel.Auditing
{
    public class AuditAssetViewModel : BaseViewModel
    {
        #region Properties

        [Display(Name = "AssetClassPhoto", ResourceType = typeof(ResAsset))]
        public string ClassPhoto { get; set; }
        [Display(Name = "AssetClass", ResourceType = typeof(ResAsset))]
        public string ClassCode { get; set; }
        public int AssetCode { get; set; }

        [Display(Name = "AssetIDCode", ResourceType = typeof(ResAsset))]
        public string AssetIDCode { get => ClassCode + "-" + AssetCode.ToString().PadLeft(6, '0'); }

        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        [LocationValidator]
        public int LocationID { get; set; }
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationCode { get; set; }
        public string repClassPhoto { get; set; }
        public string repAssetPhoto { get; set; }
        public List<AssetTagViewModel> TagList { get; set; }
        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string TagID { get; set; }
        public int TagTypeID { get; set; }
        public string TagTypeKey { get; set; }
        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string stringifyTagList
        {
            get
            {
                if (!string.IsNullOrEmpty(TagID))
                {
                    return (string.Join(" - ", TagList.Select(e => Helper.FormatTag4D(e.TagID, 2))));
                }
                // With no TagID, a single placeholder of "E" followed by twelve zeros is formatted
                // instead; string.Join over one string returns that string unchanged.
                return (string.Join(" - ", Helper.FormatTag4D("E" + "0".PadLeft(12, '0'), 2)));
            }
        }
        [Display(Name = "GurdianShip", ResourceType = typeof(ResCommon))]
        public string EmployeeName { get; set; }
        [Display(Name = "AssetWieght", ResourceType = typeof(ResAsset))]
        public decimal? AssetWieght { get; set; }
        [Display(Name = "AssetForm", ResourceType = typeof(ResAsset))]
        public int? GurdianShipFormID { get; set; }

        [AssetStateValidator]
        [Display(Name = "AssetState", ResourceType = typeof(ResAsset))]
        public int AssetStateID { get; set; }
        public int AssetID { get; set; }
        [Display(Name = "TagType", ResourceType = typeof(ResAsset))]
        public List<int> TagType { get; set; }
        [Display(Name = "GurdianShip", ResourceType = typeof(ResCommon))]
        public int? GurdianShipID { get; set; }
        [ClassificationValidator]
        [Display(Name = "AssetClass", ResourceType = typeof(ResAsset))]
        public int? ClassID { get; set; }
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string ClassName { get; set; }
        [Display(Name = "AssetName", ResourceType = typeof(ResAsset))]
        public string AssetName { get; set; }
        public string ParentClassPath { get; set; }
        /// <summary>
        /// Recomputed on every read from ParentClassPath and ClassName, with the current culture's
        /// right-to-left flag passed to Operation.GetFullClassName.
        /// </summary>
        public string FullClassName { get => Operation.GetFullClassName(ParentClassPath, ClassName, CultureHelper.IsRighToLeft()); }
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationName { get; set; }
        public string LocationTypeKey { get; set; }
        public string LocationParentPath { get; set; }
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string FullLocationName { get => Operation.GetFullLocationName(LocationParentPath, LocationName, CultureHelper.IsRighToLeft()); }
        public int LocationTypeID { get; set; }
        /// <summary>
        /// Resolves LocationTypeKey through the ResLocationType resources, building a new
        /// ResourceManager on each read. An empty or null key returns ResCommon.Error, and a key
        /// with no resource entry yields null from GetString.
        /// </summary>
        public string LocationTypeName
        {
            get
            {
                if (!string.IsNullOrEmpty(LocationTypeKey))
                {
                    ResourceManager res = new ResourceManager(typeof(ResLocationType));
                    return res.GetString(LocationTypeKey);
                }
                else
                {
                    return ResCommon.Error;
                }
            }
        }
        [Display(Name = "WeightDefualtUnit", ResourceType = typeof(ResAsset))]
        public string AssetWeightUnitKey { get; set; }
        [Display(Name = "ManufactureSN", ResourceType = typeof(ResAsset))]
        public string ManufactureSN { get; set; }
        [Display(Name = "AssetWeightUnitName", ResourceType = typeof(ResAsset))]
        public string AssetWeightUnitName
        {
            get
            {
                if (!string.IsNullOrEmpty(AssetWeightUnitKey))
                {
                    ResourceManager res = new ResourceManager(typeof(ResAssetUnit));
                    return res.GetString(AssetWeightUnitKey);
                }
                else
                {
                    return ResCommon.Error;
                }
            }
        }
        public string AssetStateKey { get; set; }
        [Display(Name = "AssetState", ResourceType = typeof(ResAsset))]
        public string AssetState
        {
            get
            {
                if (!string.IsNullOrEmpty(AssetStateKey))
                {
                    ResourceManager res = new ResourceManager(typeof(ResAssetState));
                    return res.GetString(AssetStateKey);
                }
                else
                {
                    return ResCommon.Error;
                }
            }
        }

        #endregion Properties
    }

    /// <summary>
    /// Extends AssetViewModel with one CanBeProcessed flag, which the caller sets.
    /// </summary>
    public class AuditAssetProcessViewModel : AssetViewModel
    {
        public bool CanBeProcessed { get; set; }
    }
}
