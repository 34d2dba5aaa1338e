/*
 * Holds one asset edit form: the asset's current data alongside proposed new values for location,
 * custodian, state, units, quantity, weight, prices, tags and flags. It inherits form code, date,
 * reason, notes and signatures from AssetFormViewModel. Most "new" values are nullable IDs or
 * resource keys, and read-only display properties turn each into text. An unset value shows a
 * "same as old" resource string, otherwise localized lookup text or the formatted number.
 * ShallowCopy and DeepCopy give callers a second instance, and DeepCopy rebuilds the strings and
 * signature list.
 */
namespace AssetInspector.Logic.ViewModel
{
    using AssetInspector.DB;
    using AssetInspector.Logic.Validator;
    using AssetInspector.Resuorces;
    using AssetInspector.Resuorces.Lookup;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    public class AssetEditFormViewModel : AssetFormViewModel
    {
        /// <summary>
        /// Unlike the other location and state IDs, this is a plain int, so it always holds a
        /// value; a new instance starts at 0.
        /// </summary>
        [LocationValidator]
        [Display(Name = "NewLocationName", ResourceType = typeof(Resuorces.Common.ResCommon))]
        [Required(ErrorMessageResourceName = "RequiredField", ErrorMessageResourceType = typeof(Resuorces.Messages.ResErrorMessage))]
        public int LocationID { get; set; }

      
        [Display(Name = "NewLocationName", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string LocationName { get; set; }


        [Display(Name = "IsGroup", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public Nullable<bool> IsGroup { get; set; }

        public string FullLocationName { get; set; }

        [Display(Name = "NewGurdianShipName", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public Nullable<int> NewGurdianshipID { get; set; }

        public Nullable<int> GuardsCount { get; set; }

        [Display(Name = "NewGurdianShipName", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string NewGurdianshipName { get; set; }


        [Display(Name = "GurdianShipDep", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string NewGurdianshipDepName { get; set; }


        [Display(Name = "GurdianShipDep", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public Nullable<int> NewGurdianshipDepID { get; set; }

        /// <summary>
        /// Resource name looked up in ResAssetState by NewAssetState; null or empty shows the
        /// SameOldAssetState text instead.
        /// </summary>
        public string NewAssetStateKey { get; set; }

        [AssetStateValidator]
        [Display(Name = "NewAssetState", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public Nullable<int> NewAssetStateID { get; set; }


        [Display(Name = "NewAssetState", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string NewAssetState
        {

            get
            {
                // A new ResourceManager is built on every read, and GetString resolves against the
                // current UI culture. A key that is not a name in ResAssetState returns null
                // rather than the fallback text.
                return string.IsNullOrEmpty(NewAssetStateKey) ? Resuorces.Asset.ResAsset.SameOldAssetState : new System.Resources.ResourceManager(typeof(Resuorces.Lookup.ResAssetState)).GetString(NewAssetStateKey);
            }

        }

        [Display(Name = "NewAssetPhoto", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string NewAssetPhoto { get; set; }

        [Display(Name = "AssetName", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public string NewAssetName { get; set; }

        [Display(Name = "AssetCount", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public int AssetCount { get; set; }

        [Display(Name = "DeleteImage", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public bool DeleteImage { get; set; }

        #region Employee

        // old
        public Nullable<int> OldEmployeeID { get; set; }

        public string OldEmployeeName { get; set; }

        public string OldEmployeeDepartment { get; set; }

        // new

        public Nullable<int> NewEmployeeID { get; set; }

        public Nullable<int> NewEmployeeDeptID { get; set; }

        // old

        public Nullable<int> OldGurdianshipDepID { get; set; }

        #endregion

        [Display(ResourceType = typeof(Resuorces.Common.ResCommon), Name = "SamePrice")]
        public bool SamePrice { get; set; }

        [Display(Name = "SameQuantity", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public bool SameQuantity { get; set; }

        [Display(Name = "CurrentPrice", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public Nullable<decimal> CurrentPrice { get; set; }

        [Display(Name = "Quantity", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public double Quantity { get; set; }

        [Display(Name = "Color", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public Nullable<int> ColorID { get; set; }

        /// <summary>
        /// Resource name in ResColor read by AssetColor; null or empty shows ResCommon.SameOld.
        /// </summary>
        public string ColorKey { get; set; }


        [Display(Name = "Color", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string AssetColor
        {

            get
            {
                return string.IsNullOrEmpty(ColorKey) ? Resuorces.Common.ResCommon.SameOld : new System.Resources.ResourceManager(typeof(Resuorces.Lookup.ResColor)).GetString(ColorKey);
            }

        }

        /// <summary>
        /// Carries the same validator as NewAssetStateID, but its display text comes from
        /// AssetStateKey through AssetState, not from this ID.
        /// </summary>
        [AssetStateValidator]
        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "AssetState")]
        public Nullable<int> AssetStateID { get; set; }

        [AssetUnitValidator]

        public Nullable<int> AssetUnitID { get; set; }

        /// <summary>
        /// Resource name in ResAssetUnit read by Unit; null or empty shows SameOldUnit.
        /// </summary>
        public string AssetUnitKey { get; set; }


        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "AssetUnit")]
        public string Unit
        {
            get
            {
                return string.IsNullOrEmpty(AssetUnitKey) ? Resuorces.Asset.ResAsset.SameOldUnit : new System.Resources.ResourceManager(typeof(Resuorces.Lookup.ResAssetUnit)).GetString(AssetUnitKey);
            }

        }


        public Nullable<int> WeightUnitID { get; set; }


        /// <summary>
        /// Resolved by WeightUnit in the same ResAssetUnit resource as AssetUnitKey, so weight unit
        /// keys must be names in that resource.
        /// </summary>
        public string WeightUnitKey { get; set; }


        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "WeightDefualtUnit")]
        public string WeightUnit
        {
            get
            {
                return string.IsNullOrEmpty(WeightUnitKey) ? Resuorces.Asset.ResAsset.SameOldUnit : new System.Resources.ResourceManager(typeof(Resuorces.Lookup.ResAssetUnit)).GetString(WeightUnitKey);
            }

        }

        [ClassificationValidator]
        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "AssetClassName")]
        public int ClassID { get; set; }


        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "AssetClassName")]
        public string ClassName { get; set; }
        public string ClassCode { get; set; }
        public string ClassParentPath { get; set; }
        public string FullClassName { get; set; }
        
        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "AssetState")]
        public string AssetState
        {
            get
            {
                return string.IsNullOrEmpty(AssetStateKey) ? Resuorces.Asset.ResAsset.SameOldAssetState : new System.Resources.ResourceManager(typeof(Resuorces.Lookup.ResAssetState)).GetString(AssetStateKey);
            }

        }

        /// <summary>
        /// AssetState reads this key; null or empty there falls back to SameOldAssetState, exactly
        /// like NewAssetState.
        /// </summary>
        [ReadOnly(true)]
        public string AssetStateKey { get; set; }
        [AssetMaintenancePlanValidator]

        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "MaintancePlan")]
        public Nullable<int> MaintancePlanID { get; set; }

        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "MaintancePlan")]
        public string MaintancePlanName { get; set; }

        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "StartMaintancePlanDate")]
        public Nullable<System.DateTime> StartMaintancePlanDate { get; set; }

        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "ManufactureSN")]
        public string ManufactureSN { get; set; }

        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "IsContainer")]
        public Nullable<bool> IsContainer { get; set; }

        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "Trackable")]
        public Nullable<bool> IsTrackable { get; set; }

        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "Depreciable")]
        public Nullable<bool> IsDepreciable { get; set; }
        public int AssetID { get; set; }

        [EmployeeValidator]
        [Display(ResourceType = typeof(Resuorces.Warehous.ResWarehous), Name = "WarehouseManager")]
        public Nullable<int> WarehouseManagerID { get; set; }


        [Display(ResourceType = typeof(Resuorces.Warehous.ResWarehous), Name = "WarehouseManager")]
        public string WarehouseManagerName { get; set; }

        [EmployeeValidator]
        [Display(ResourceType = typeof(Resuorces.Warehous.ResWarehous), Name = "WarehouseSherif")]
        public Nullable<int> WarehouseShreafID { get; set; }


        [Display(ResourceType = typeof(Resuorces.Warehous.ResWarehous), Name = "WarehouseSherif")]
        public string WarehouseShreafName { get; set; }

        [Display(ResourceType = typeof(Resuorces.Warehous.ResWarehous), Name = "NewQuanitiy")]
        public Nullable<double> NewQuanitiy { get; set; }

        public string QuantityDisplay
        {
            get
            {

                // Null shows ResCommon.SameOld. Otherwise ToString() formats with the current
                // culture, so 2.5 renders as "2.5" or "2,5" depending on culture. The same rule
                // holds for the weight, cost and profit displays below.
                return NewQuanitiy is null ? Resuorces.Common.ResCommon.SameOld : NewQuanitiy.Value.ToString();
            }
        }

        public string QuantityUnitDisplay { get; set; }

        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "AssetWieght")]
        public Nullable<decimal> NewWeight { get; set; }

        public string WeightDisplay
        {
            get
            {

                return NewWeight is null ? Resuorces.Common.ResCommon.SameOld : NewWeight.Value.ToString();
            }
            set
            {

            }
        }


        [Display(Name = "ExtraUnitCostPrice", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public Nullable<decimal> ExtraUnitCost { get; set; }

        [Display(Name = "ExtraUnitCostPrice", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public Nullable<decimal> NewExtraUnitCost { get; set; }


        /// <summary>
        /// Displays only NewExtraUnitCost; ExtraUnitCost is never consulted here.
        /// </summary>
        public string ExtraUnitCostDisplay
        {
            get
            {

                return NewExtraUnitCost is null ? Resuorces.Common.ResCommon.SameOld : NewExtraUnitCost.Value.ToString();
            }
        }


        [Display(Name = "SalePrice", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public Nullable<decimal> SalePrice { get; set; }

        /// <summary>
        /// SalePrice has no separate new/old pair; the single value is shown, or SameOld when null.
        /// </summary>
        public string SalePriceDisplay
        {
            get
            {

                return SalePrice is null ? Resuorces.Common.ResCommon.SameOld : SalePrice.Value.ToString();
            }
        }


        [Display(Name = "CostPrice", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public Nullable<decimal> CostPrice { get; set; }

        public string CostPriceDisplay
        {
            get
            {

                return CostPrice is null ? Resuorces.Common.ResCommon.SameOld : CostPrice.Value.ToString();
            }
        }


        [Display(Name = "ProfitUnitAmount", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public Nullable<decimal> NewProfitUnitAmount { get; set; }



        public string ProfitUnitAmountDisplay
        {
            get
            {

                return NewProfitUnitAmount is null ? Resuorces.Common.ResCommon.SameOld : NewProfitUnitAmount.Value.ToString();
            }
        }


        [Display(Name = "AssetGroupCode", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public string AssetGroupCode { get; set; }



        /// <summary>
        /// An empty code counts as unset, the same as null, and shows SameOld.
        /// </summary>
        public string AssetGroupCodeDisplay
        {
            get
            {

                return string.IsNullOrEmpty(AssetGroupCode) ? Resuorces.Common.ResCommon.SameOld : AssetGroupCode;
            }
        }
        #region Tags

        /// <summary>
        /// Each entry exposes TagID and NewTagID, which stringifyNewTagList chooses between. A copy
        /// made by ShallowCopy or DeepCopy shares this same list instance.
        /// </summary>
        public List<AssetTagViewModel> TagList { get; set; }


        public string stringifyNewTagList
        {
            get
            {
                // Null or empty list gives "". For each tag, a non-empty NewTagID is formatted in
                // place of TagID, and the results are joined with " - ". For example, with two
                // tags where only the first has a NewTagID, the output is the formatted new ID of
                // the first, then " - ", then the formatted old ID of the second.
                return TagList is null || TagList.Count == 0 ? "" : string.Join(" - ", TagList.Select(e => string.IsNullOrEmpty(e.NewTagID) ? AssetInspector.Common.Helper.FormatTag4D(e.TagID, 2) : AssetInspector.Common.Helper.FormatTag4D(e.NewTagID, 2)).ToList());

            }
        }


        #endregion



        #region yesno

        public string displayIsDepreciable
        {
            get
            {
                // Tri-state mapping: null gives "--", false gives "X", true gives "√". The two
                // properties below use the same mapping.
                return !IsDepreciable.HasValue ? "--" : (IsDepreciable.Value == false ? "X" : "√");
            }
        }

        public string displayIsTrackable
        {
            get
            {
                return !IsTrackable.HasValue ? "--" : (IsTrackable.Value == false ? "X" : "√");
            }
        }

        public string displayExportForm { get; set; }

        public string displayIsContainer
        {
            get
            {
                return !IsContainer.HasValue ? "--" : (IsContainer.Value == false ? "X" : "√");
            }
        }
        #endregion

        /// <summary>
        /// Not replaced by DeepCopy, so copies share this list with the source.
        /// </summary>
        public List<CustomFieldsValue> AssetsCustomFields { get; set; }

        /// <summary>
        /// MemberwiseClone copies every field, so the copy shares TagList, AssetsCustomFields and
        /// all string instances with this object. SignsIDs has no storage of its own and reads the
        /// copied SignsValues.
        /// </summary>
        public AssetEditFormViewModel ShallowCopy()
        {
            return (AssetEditFormViewModel)this.MemberwiseClone();
        }

        /// <summary>
        /// Starts from a member-wise clone, then overwrites selected strings and the signature list
        /// with fresh instances. Fields not reassigned keep the clone's values or shared
        /// references.
        /// </summary>
        public AssetEditFormViewModel DeepCopy()
        {
            AssetEditFormViewModel other = (AssetEditFormViewModel)this.MemberwiseClone();
            // Null or empty strings become "" in the copy, so a copied string is never null.
            // string.Copy yields a new instance with the same characters.
            other.FormCode = string.IsNullOrEmpty(FormCode) ? "" : string.Copy(FormCode);
            other.FormTitle = string.IsNullOrEmpty(FormTitle) ? "" : string.Copy(FormTitle);
            other.LocationName = string.IsNullOrEmpty(LocationName) ? "" : string.Copy(LocationName);
            other.MaintancePlanName = string.IsNullOrEmpty(MaintancePlanName) ? "" : string.Copy(MaintancePlanName);
            other.ManufactureSN = string.IsNullOrEmpty(ManufactureSN) ? "" : string.Copy(ManufactureSN);
            other.Notes = string.IsNullOrEmpty(Notes) ? "" : string.Copy(Notes);
            other.RefrenceNo = string.IsNullOrEmpty(RefrenceNo) ? "" : string.Copy(RefrenceNo);
            other.SignsValues = string.IsNullOrEmpty(SignsValues) ? "" : string.Copy(SignsValues);
            other.WarehouseManagerName = string.IsNullOrEmpty(WarehouseManagerName) ? "" : string.Copy(WarehouseManagerName);
            other.WarehouseShreafName = string.IsNullOrEmpty(WarehouseShreafName) ? "" : string.Copy(WarehouseShreafName);

            other.LocationID = LocationID;
            // Reading SignsIDs splits SignsValues into a new list, and assigning it back runs the
            // setter, which rejoins with commas. This overrides the SignsValues copy made above
            // and drops empty entries, so "a,,b" becomes "a,b" in the copy.
            List<string> signs = new List<string>();
            signs.AddRange(SignsIDs);
            other.SignsIDs = signs;
            // These value and nullable assignments carry the same values MemberwiseClone already
            // put in the clone.
            other.AssetStateID = AssetStateID;
            other.AssetUnitID = AssetUnitID;
            other.ClassID = ClassID;
            other.ColorID = ColorID;
            other.IsContainer = IsContainer;

            other.IsDepreciable = IsDepreciable;
            other.IsTrackable = IsTrackable;
            other.DeleteImage = DeleteImage;
            // Assigned directly rather than copied like the strings above, so a null NewAssetName
            // stays null in the copy.
            other.NewAssetName = NewAssetName;

           
            return other;
        }
    }
}
