/*
 * Extends the asset view with the target values of a transfer or edit: new location, state,
 * custodian, class, color, unit, price fields and tags. Each New*Key string is turned into a
 * localized name at read time through a ResourceManager, and several New*ID values carry validator
 * attributes for model validation. Full location and class names are recomputed on every read from
 * the stored parent path and name.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Resources;
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Logic.Validator;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.Messages;
using EntityState = System.Data.Entity.EntityState;


namespace AssetInspector.Logic.ViewModel
{
    /// <summary>
    /// Inherits every current-value property from AssetViewModel, so one instance holds the asset's
    /// present state beside the new values.
    /// </summary>
    public class AssetTransferViewModel : AssetViewModel
    {
        #region properties
        [Display(Name = "AssetGroupCode", ResourceType = typeof(ResAsset))]
        public string NewAssetGroupCode { get; set; }
        public int? ProcessID { get; set; }


        public string NewLocationParentPath { get; set; }

        /// <summary>
        /// الموقع
        /// </summary>
        [Display(Name = "NewLocationName", ResourceType = typeof(ResCommon))]
        public string NewFullLocationName
        {
            // Passes NewLocationParentPath, NewLocationName and the culture's right-to-left flag
            // to Operation.GetFullLocationName; nothing is cached, so changing either property
            // changes the next read.
            get { return Operation.GetFullLocationName(this.NewLocationParentPath, this.NewLocationName, CultureHelper.IsRighToLeft()); }
        }

        [Display(Name = "NewLocationName", ResourceType = typeof(ResCommon))]
        public string NewLocationName { get; set; }

        [Display(Name = "NewLocationName", ResourceType = typeof(ResCommon))]
        [LocationValidator]
        public int NewLocationID { get; set; }

        /// <summary>
        /// An empty NewAssetStateKey yields ResCommon.Error instead of a lookup in ResAssetState.
        /// </summary>
        [Display(Name = "NewAssetState", ResourceType = typeof(ResAsset))]
        public string NewAssetState { get { if (!string.IsNullOrEmpty(NewAssetStateKey)) return new ResourceManager(typeof(ResAssetState)).GetString(NewAssetStateKey); else return ResCommon.Error; } }
        public string NewAssetStateKey { get; set; }
        [AssetStateValidator]
        [Display(Name = "NewAssetState", ResourceType = typeof(ResAsset))]
        public int NewAssetStateID { get; set; }

        [EmployeeValidator]
        [Display(Name = "NewGurdainship", ResourceType = typeof(ResCommon))]
        public int? NewGurdianShipID { get; set; }

        [Display(Name = "NewGurdainship", ResourceType = typeof(ResCommon))]
        public string NewGurdianShipName { get; set; }

        [Display(Name = "AssetClassName", ResourceType = typeof(ResCommon))]
        public int? NewClassID { get; set; }

        [Display(Name = "GurdianShipDep", ResourceType = typeof(ResCommon))]
        public string NewGurdianShipDepName { get; set; }

        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string NewClassName { get; set; }

        public string NewParentClassPath { get; set; }

        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string NewFullClassName { get { return Operation.GetFullClassName(NewParentClassPath, NewClassName, CultureHelper.IsRighToLeft()); } }

        public int? NewColorID { get; set; }
        public string NewColorKey { get; set; }
        /// <summary>
        /// An empty NewColorKey or a NewColorID of 17 yields ResCommon.UnSpecified. Because
        /// &amp;&amp; short-circuits, NewColorID is read only when the key is non-empty, and a
        /// non-empty key with a null NewColorID throws InvalidOperationException from .Value.
        /// </summary>
        [Display(Name = "Color", ResourceType = typeof(ResCommon))]
        public string NewAssetColor { get { return !string.IsNullOrEmpty(NewColorKey) && NewColorID.Value != 17 ? new ResourceManager(typeof(ResColor)).GetString(NewColorKey) : ResCommon.UnSpecified; } }

        public decimal? NewPrice { get; set; }
        public double? NewQuantity { get; set; }


        public string NewRefNo { get; set; }

        /// <summary>
        /// Same empty-key rule as NewAssetState, looked up in ResAssetUnit.
        /// </summary>
        [Display(Name = "AssetUnit", ResourceType = typeof(ResAsset))]
        public string NewUnit { get { if (!string.IsNullOrEmpty(NewUnitKey)) return new ResourceManager(typeof(ResAssetUnit)).GetString(NewUnitKey); else return ResCommon.Error; } }
        public string NewUnitKey { get; set; }
        [AssetUnitValidator]
        [Display(Name = "AssetUnit", ResourceType = typeof(ResAsset))]
        public int NewUnitID { get; set; }

        public string EditMode { get; set; }

        [Display(Name = "ManufactureSN", ResourceType = typeof(ResAsset))]
        public string NewManufactureSN { get; set; }

        public List<AssetTagViewModel> NewTagList { get; set; }

        /// <summary>
        /// Built from the inherited TagList. For each tag, NewTagID is shown if it is non-empty,
        /// otherwise TagID, and both pass through FormatTag4D with argument 2. The entries are
        /// joined with " - ". For tag A with no new ID and tag B with new ID C, the result is
        /// formatted A, " - ", then formatted C. TagList must be non-null, since Select throws
        /// ArgumentNullException on a null source.
        /// </summary>
        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string stringifyNewTagList { get { return string.Join(" - ", TagList.Select(e => string.IsNullOrEmpty(e.NewTagID) ? Common.Helper.FormatTag4D(e.TagID, 2) : Common.Helper.FormatTag4D(e.NewTagID, 2))); } }

        public string EditFullClassName { get; set; }
        #region PriceFrom8

        /// <summary>
        /// تكلفة الوحدة الإضافية
        /// </summary>
        public decimal? NewExtraUnitCost { get; set; }

        /// <summary>
        ///تكلفة الوحدة الرئيسية 
        /// </summary>
        public decimal? NewCostPrice { get; set; }

        public decimal? NewProfitUnitAmount { get; set; }

        /// <summary>
        /// سعر البيع للوحدة الرئيسية
        /// </summary>
        public decimal? NewSalePrice { get; set; }

        public int? NewWeightUnitID { get; set; }
        #endregion

        #endregion

        #region Constructor
        public AssetTransferViewModel()
        {

        }
        #endregion
    }
}
