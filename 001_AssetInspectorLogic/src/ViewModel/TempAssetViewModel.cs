/*
 * Describes an asset held in a registration process, identified by ProcessID and
 * TempAssetProcessID. It carries the asset's tag, class, location, state, unit, prices,
 * maintenance plan, color, weight, attachments and custom field values. Companion types describe a
 * single tag, attachment or custom field value. Properties ending in Key hold resource names.
 * Matching read-only properties resolve them on each read through a new ResourceManager; a missing
 * key shows ResCommon.Error, or ResCommon.UnSpecified for color. Custom validator attributes check
 * the tag type, location, class, state, unit and maintenance plan values. Full class and location
 * names are composed from parent paths in the current culture's text direction.
 */
using Z.EntityFramework.Plus;

namespace AssetInspector.Logic.ViewModel
{
    using AssetInspector.Common;
    using AssetInspector.DB;
    using AssetInspector.Logic.Utility.Culture;
    using AssetInspector.Logic.Validator;
    using AssetInspector.Resuorces.Asset;
    using AssetInspector.Resuorces.Common;
    using AssetInspector.Resuorces.Lookup;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Resources;
    using AssetInspector.Resuorces.Messages;

    public class TempAssetViewModel
    {
        /// <summary>
        /// Leaves TagList, Attchment and CustomFieldsValue null until a caller assigns them.
        /// </summary>
        public TempAssetViewModel()
        {
        }
        public int AssetID { get; set; }
        [Display(Name = "AssetCode", ResourceType = typeof(ResAsset))]
        public string AssetIDCode
        {
            get
            {
                // Joins ClassCode and AssetCode left-padded with zeros to six digits. For example,
                // "FUR" and 42 give "FUR-000042". Longer codes are not cut, so 1234567 gives
                // "FUR-1234567". A null ClassCode concatenates as empty and gives "-000042".
                return this.ClassCode + "-" + this.AssetCode.ToString().PadLeft(6, '0');
            }
        }
        public int AssetCode { get; set; }
        public string AssetName { get; set; }
        public string Description { get; set; }
        public string DepartmentCode { get; set; }
        /// <summary>
        /// Nullable ProcessID alongside the non-nullable TempAssetProcessID; both are stored as
        /// given.
        /// </summary>
        public int? ProcessID { get; set; }
        public int TempAssetProcessID { get; set; }
        /// <summary>
        /// The tag string is checked by TagTypeValidator here, whereas TempAssetTagViewModel puts
        /// that attribute on TagTypeID.
        /// </summary>
        [TagTypeValidator]
        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string TagID { get; set; }
        [Display(Name = "TagType", ResourceType = typeof(ResAsset))]
        public string TagType
        {
            get
            {
                // New ResourceManager over ResTagType per read; an unknown key returns null, not
                // the Error text.
                if (!string.IsNullOrEmpty(TagTypeKey)) return new ResourceManager(typeof(ResTagType)).GetString(TagTypeKey);
                return ResCommon.Error;
            }
        }
        [Display(Name = "TagType", ResourceType = typeof(ResAsset))]
        public int TagTypeID { get; set; }
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string ClassName { get; set; }
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string FullClassName => DB.Operation.GetFullClassName(ParentClassPath, ClassName, CultureHelper.IsRighToLeft());
        [Display(Name = "AssetClassPhoto", ResourceType = typeof(ResAsset))]
        public string ClassPhoto { get; set; }
        [Display(Name = "AssetClass", ResourceType = typeof(ResAsset))]
        public string ClassCode { get; set; }
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationName { get; set; }
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string FullLocationName => Operation.GetFullLocationName(LocationParentPath, LocationName, CultureHelper.IsRighToLeft());
        [Display(Name = "RefrenceNo", ResourceType = typeof(ResCommon))]
        public string RefrenceNo { get; set; }
        [Display(Name = "AddDate", ResourceType = typeof(ResCommon))]
        public DateTime AddDate { get; set; }
        [Display(Name = "AssetState", ResourceType = typeof(ResAsset))]
        public string AssetState
        {
            get
            {
                // AssetStateKey picks the localized state text; no key falls back to
                // ResCommon.Error.
                if (!string.IsNullOrEmpty(AssetStateKey)) return new ResourceManager(typeof(ResAssetState)).GetString(AssetStateKey);
                return ResCommon.Error;
            }
        }
        [Display(Name = "AssetUnit", ResourceType = typeof(ResAsset))]
        public string Unit
        {
            get
            {
                // Looks up the unit in ResAssetUnit, the same resource set that
                // AssetWeightUnitName uses.
                if (!string.IsNullOrEmpty(AssetUnitKey)) return new ResourceManager(typeof(ResAssetUnit)).GetString(AssetUnitKey);
                return ResCommon.Error;
            }
        }
        [Display(Name = "Quantity", ResourceType = typeof(ResAsset))]
        public double Quantity { get; set; }
        [Display(Name = "IsContainer", ResourceType = typeof(ResAsset))]
        public bool IsContainer { get; set; }
        [Display(Name = "Trackable", ResourceType = typeof(ResAsset))]
        public bool IsTrackable { get; set; }

        [Display(Name = "IsSelected", ResourceType = typeof(ResCommon))]
        public bool IsSelected { get; set; }

        public bool IsPendingState { get; set; }

        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public string LocationTypeName
        {
            get
            {
                // LocationTypeKey picks the localized type text from ResLocationType; no key falls
                // back to ResCommon.Error.
                if (!string.IsNullOrEmpty(LocationTypeKey)) return new ResourceManager(typeof(ResLocationType)).GetString(LocationTypeKey);
                return ResCommon.Error;
            }
        }
        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public int LocationTypeID { get; set; }
        public string LocationTypeKey { get; set; }
        public List<TempAssetTagViewModel> TagList { get; set; }
        public string LocationParentPath { get; set; }
        public string ParentClassPath { get; set; }
        public string TagTypeKey { get; set; }
        /// <summary>
        /// ReadOnly(true) only informs component-model consumers such as editors or binders; the
        /// setter still works from code.
        /// </summary>
        [ReadOnly(true)]
        public string AssetStateKey { get; set; }
        [Display(Name = "AssetUnit", ResourceType = typeof(ResAsset))]
        public string AssetUnitKey { get; set; }

        /// <summary>
        /// Each id below is checked by its own validator attribute; a value of 0 is still a value
        /// for the non-nullable ints.
        /// </summary>
        [LocationValidator]
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public int LocationID { get; set; }
        [ClassificationValidator]
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public int ClassID { get; set; }
        [AssetStateValidator]
        [Display(Name = "AssetState", ResourceType = typeof(ResAsset))]
        public int? AssetStateID { get; set; }
        [AssetUnitValidator]
        [Display(Name = "AssetUnit", ResourceType = typeof(ResAsset))]
        public int? AssetUnitID { get; set; }
        [Display(Name = "ManufactureSN", ResourceType = typeof(ResAsset))]
        public string ManufactureSN { get; set; }
        [Display(Name = "CurrentPrice", ResourceType = typeof(ResAsset))]
        public decimal CurrentPrice { get; set; }
        public decimal SalePrice { get; set; }
        public decimal ExtraUnitCostPrice { get; set; }
        public decimal ProfitUnitAmount { get; set; }

        [Display(Name = "Depreciable", ResourceType = typeof(ResAsset))]
        public bool IsDepreciable { get; set; }
        [AssetMaintenancePlanValidator]
        [Display(Name = "MaintancePlan", ResourceType = typeof(ResAsset))]
        public int? MaintancePlanID { get; set; }//Lookup
        [Display(Name = "StartMaintancePlanDate", ResourceType = typeof(ResAsset))]
        public DateTime? StartMaintancePlanDate { get; set; }//DateTime
        public string MaintancePlanName { get; set; }//Lookup Title
        /// <summary>
        /// A null or empty TagList gives "". Otherwise each TagID passes through Helper.FormatTag4D
        /// with 2, and the results are joined by " - ". With two tags the result is "x - y", where
        /// x and y are the formatted ids.
        /// </summary>
        public string stringifyTagList => TagList == null || TagList.Count == 0 ? "" : string.Join(" - ", TagList.Select(e => string.IsNullOrEmpty(e.TagID) ? Helper.FormatTag4D(e.TagID, 2) : Helper.FormatTag4D(e.TagID, 2)));
        [Display(Name = "Color", ResourceType = typeof(ResCommon))]
        public int? ColorID { get; set; }
        public string ColorKey { get; set; }
        [Display(Name = "Color", ResourceType = typeof(ResCommon))]
        public string AssetColor { get { if (!string.IsNullOrEmpty(ColorKey)) return new ResourceManager(typeof(ResColor)).GetString(ColorKey); else return ResCommon.UnSpecified; } }
        [Display(Name = "Notes", ResourceType = typeof(ResCommon))]
        public string Notes { get; set; }
        public string displayIsDepreciable
        {
            // The three display flags render a true value as "√" and a false value as "X" for
            // lists and reports.
            get { return IsDepreciable ? "√" : "X"; }
        }
        public string displayIsTrackable
        {
            get { return IsTrackable ? "√" : "X"; }
        }
        public string displayIsContainer
        {
            get { return IsContainer ? "√" : "X"; }
        }

        public decimal Weight { get; set; }
        public bool IsRecieved { get; set; }
        public string AssetGroupCode { get; set; }
        public int AssetWeightUnitID { get; set; }
        [Display(Name = "WeightDefualtUnit", ResourceType = typeof(ResAsset))]
        public string AssetWeightUnitKey { get; set; }
        public string AssetWeightUnitName
        {
            get
            {
                // Reads the weight unit from the same ResAssetUnit resources as Unit, keyed by
                // AssetWeightUnitKey.
                if (!string.IsNullOrEmpty(AssetWeightUnitKey)) return new ResourceManager(typeof(ResAssetUnit)).GetString(AssetWeightUnitKey);
                return ResCommon.Error;
            }
        }
        public decimal FirstPrice { get; set; }
        public DateTime LastUpdatePriceDate { get; set; }
        public DateTime? SaveAssetDate { get; set; }
        public string GPSLocation { get; set; }
        /// <summary>
        /// May be null, since the constructor does not create it.
        /// </summary>
        public List<TempAssetAttchmentViewModel> Attchment { get; set; }
        public List<TempCustomFieldValueViewModel> CustomFieldsValue { get; set; }
    }

    /// <summary>
    /// One file attached to a pending asset: its id, name, stored path and the date it was added.
    /// </summary>
    public class TempAssetAttchmentViewModel
    {
        public int AttachmentID { get; set; }
        public string AttachmentFileName { get; set; }
        public string AttachmentFilePath { get; set; }
        public DateTime AddedDate { get; set; }

        public TempAssetAttchmentViewModel()
        {
        }
    }


    /// <summary>
    /// A single tag of a pending asset, with TagType resolved from TagTypeKey through ResTagType in
    /// the same way as the parent. TID is a separate string from TagID.
    /// </summary>
    public class TempAssetTagViewModel
    {
        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string TagID { get; set; }

        [Display(Name = "TagType", ResourceType = typeof(ResAsset))]
        public string TagType
        {
            get
            {
                if (!string.IsNullOrEmpty(TagTypeKey)) return new ResourceManager(typeof(ResTagType)).GetString(TagTypeKey);
                return ResCommon.Error;
            }
        }
        public string TagTypeKey { get; set; }
        public string TID { get; set; }
        /// <summary>
        /// On this class the validator sits on the numeric type id, not on the tag string.
        /// </summary>
        [TagTypeValidator]
        public int TagTypeID { get; set; }
    }

    /// <summary>
    /// One custom field value of a registration process, linked by FieldId and
    /// TempRegistrationProcessId. It holds two title strings, FieldTitleAr and FieldTitleEn, and
    /// stores the value as text whatever the field's kind.
    /// </summary>
    public class TempCustomFieldValueViewModel
    {
        public int TempCustomFieldValueId { get; set; }
        public int TempRegistrationProcessId { get; set; }
        public int FieldId { get; set; }
        public string FieldTitleAr { get; set; }
        public string FieldTitleEn { get; set; }
        public string FieldValue { get; set; }
    }
}
