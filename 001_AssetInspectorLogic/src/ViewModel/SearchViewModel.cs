/*
 * Carries an asset search filter between the UI and the query code. ID fields and lists hold the
 * chosen criteria, and the matching text fields (LocationName, ClassPath, the *Display strings)
 * hold readable forms of them. Nullable booleans act as tri-state filters, where null means any
 * value. The display* getters render those filters and the price as "All", "X" or "√". DeepCopy
 * produces an independent filter whose lists can be changed freely. IsSearchForGurdainship decides
 * whether the filter is a guardian-only search, based on GurdianShipID, LocationID,
 * LocationTypesList and ClassID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using AssetInspector.Logic.Validator;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.User;
using System.Linq;
using ResAsset = AssetInspector.Resuorces.Asset;
using AssetInspector.DB;

namespace AssetInspector.Logic.ViewModel
{

    public class SearchViewModel
    {


        [Display(Name = "TagID", ResourceType = typeof(ResAsset.ResAsset))]
        public string TagID { get; set; }

        public string FilterTagID { get; set; }

        [Display(Name = "TagType", ResourceType = typeof(ResAsset.ResAsset))]
        public List<int> TagType { get; set; }


        /// <summary>
        /// IsSearchForGurdainship treats a LocationID of 0 as no location chosen.
        /// </summary>
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        [LocationValidator()]
        public int LocationID { get; set; }

        /// <summary>
        /// Null and an empty list are not the same here: IsSearchForGurdainship passes only when
        /// this is null, and DeepCopy keeps null as null.
        /// </summary>
        [LocationTypeValidator()]
        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public List<int> LocationTypesList { get; set; }

        /// <summary>
        /// A list that holds only zeros counts as no class in IsSearchForGurdainship, just like
        /// null or empty.
        /// </summary>
        [ClassificationValidator()]
        [Display(Name = "AssetClass", ResourceType = typeof(ResAsset.ResAsset))]
        public List<int> ClassID { get; set; }

        public string ClassesID { get; set; }

        [Display(Name = "AssetPrice", ResourceType = typeof(ResAsset.ResAsset))]
        public decimal? AssetPrice { get; set; }

        /// <summary>
        /// Null or 0 means no guardian filter, and -1 is excluded from the guardian-only case in
        /// IsSearchForGurdainship.
        /// </summary>
        [EmployeeValidator()]
        [Display(Name = "GurdianShip", ResourceType = typeof(ResCommon))]

        public int? GurdianShipID { get; set; }

        [AssetStateValidator()]
        [Display(Name = "AssetState", ResourceType = typeof(ResAsset.ResAsset))]
        public List<int> AssetStateListID { get; set; }

        /// <summary>
        /// Null means the filter is off and is shown as "All" by displayIsContainer. False and true
        /// are shown as "X" and "√".
        /// </summary>
        [Display(Name = "Container", ResourceType = typeof(ResAsset.ResAsset))]
        public bool? IsContainer { get; set; }

        [Display(Name = "Trackable", ResourceType = typeof(ResAsset.ResAsset))]
        public bool? IsTrackable { get; set; }

        [Display(Name = "Depreciable", ResourceType = typeof(ResAsset.ResAsset))]
        public bool? IsDepreciable { get; set; }

        [Display(Name = "InMaintance", ResourceType = typeof(ResAsset.ResAsset))]
        public bool? IsInMaintance { get; set; }




        [Display(Name = "MinWeight", ResourceType = typeof(ResAsset.ResAsset))]

        public decimal? MinWeight { get; set; }

        [Display(Name = "MaxWeight", ResourceType = typeof(ResAsset.ResAsset))]

        public decimal? MaxWeight { get; set; }

        [Display(Name = "MinExtraUnitCost", ResourceType = typeof(ResAsset.ResAsset))]

        public decimal? MinExtraUnitCost { get; set; }
        [Display(Name = "MaxExtraUnitCost", ResourceType = typeof(ResAsset.ResAsset))]

        public decimal? MaxExtraUnitCost { get; set; }

        /// <summary>
        /// Maps the tri-state filter to text: null gives the localized ResCommon.All, false gives
        /// "X", and true gives "√". The three getters below follow the same mapping for their own
        /// flags.
        /// </summary>
        public string displayIsDepreciable
        {
            get
            {
                if (!IsDepreciable.HasValue)
                {

                    return AssetInspector.Resuorces.Common.ResCommon.All;
                }
                if (IsDepreciable.Value == false)
                {
                    return "X";
                }
                return "√";
            }
        }

        public string displayIsTrackable
        {
            get
            {
                if (!IsTrackable.HasValue)
                {

                    return AssetInspector.Resuorces.Common.ResCommon.All;
                }
                if (IsTrackable.Value == false)
                {
                    return "X";
                }
                return "√";
            }
        }
        public string displayIsContainer
        {
            get
            {
                if (!IsContainer.HasValue)
                {

                    return AssetInspector.Resuorces.Common.ResCommon.All;
                }
                if (IsContainer.Value == false)
                {
                    return "X";
                }
                return "√";
            }
        }


        /// <summary>
        /// Reads IsGrouped, which is declared further down.
        /// </summary>
        public string displayIsGrouped
        {
            get
            {
                if (!IsGrouped.HasValue)
                {
                    return AssetInspector.Resuorces.Common.ResCommon.All;
                }
                if (IsGrouped.Value == false)
                {
                    return "X";
                }
                return "√";
            }
        }

        /// <summary>
        /// Only a positive price is shown as a number, formatted by ToString under the current
        /// culture. For example, 150.5 gives "150.5", while null, 0 or -3 all give ResCommon.All.
        /// </summary>
        public string displayAssetPrice
        {
            get
            {
                if (AssetPrice.HasValue && AssetPrice.Value > 0)
                {
                    return AssetPrice.Value.ToString();
                }
                return AssetInspector.Resuorces.Common.ResCommon.All;

            }
        }

        /// <summary>
        /// Copied by DeepCopy but not consulted by IsSearchForGurdainship.
        /// </summary>
        [Display(Name = "SearchWithGurdianShip", ResourceType = typeof(ResCommon))]
        public bool? HasGuarden { get; set; }

        [Display(Name = "SearchWithGroup", ResourceType = typeof(ResCommon))]
        public bool? IsGrouped { get; set; }

        [Display(Name = "GroupCode", ResourceType = typeof(ResCommon))]
        public string GroupCode { get; set; }

        [Display(Name = "TransferLocationFormID", ResourceType = typeof(ResAsset.ResAsset))]
        public string FormCode { get; set; }

        /// <summary>
        /// Shares its label with FormCode above.
        /// </summary>
        [Display(Name = "TransferLocationFormID", ResourceType = typeof(ResAsset.ResAsset))]
        public int? FormID { get; set; }

        [Display(Name = "TransactionType", ResourceType = typeof(ResUser))]
        public int? FormTypeID { get; set; }


        [Display(Name = "UpdateFrom", ResourceType = typeof(ResCommon))]
        public DateTime? UpdateFrom { get; set; }
        [Display(Name = "UpdateTo", ResourceType = typeof(ResCommon))]
        public DateTime? UpdateTo { get; set; }

        [Display(Name = "RegisterDateFrom", ResourceType = typeof(ResCommon))]
        public DateTime? RegisterDateFrom { get; set; }
        [Display(Name = "RegisterDateTo", ResourceType = typeof(ResCommon))]
        public DateTime? RegisterDateTo { get; set; }

        [Display(Name = "UpdatedBy", ResourceType = typeof(ResCommon))]
        public int? UpdatedBy { get; set; }




        /// <summary>
        /// DeepCopy turns these text fields into "" when they are null.
        /// </summary>
        public string LocationName { get; set; }
        public string LocationPath { get; set; }

        public string ClassName { get; set; }

        [Display(Name = "AssetName", ResourceType = typeof(ResAsset.ResAsset))]
        public string AssetName { get; set; }
        [Display(Name = "AssetCode", ResourceType = typeof(ResAsset.ResAsset))]
        public string AssetCode { get; set; }


        public string ClassPath { get; set; }


        public string AssetStateList { get; set; }

        public string ColorList { get; set; }

        [Display(Name = "Color", ResourceType = typeof(ResAsset.ResAsset))]
        public List<int> ColorListID { get; set; }

        public string TagTypeList { get; set; }
        public string LocationTypesText { get; set; }

        /// <summary>
        /// DeepCopy does not reassign the *Display strings. They reach the copy through
        /// MemberwiseClone and keep null as null.
        /// </summary>
        public string UpdateByDisplay { get; set; }
        public string UpdateFromDisplay { get; set; }
        public string UpdateToDisplay { get; set; }

        public string GuardenName { get; set; }




        public string MinWeightDisplay { get; set; }
        public string MaxWeightDisplay { get; set; }

        public string MinExtraUnitCostDisplay { get; set; }

        public string MaxExtraUnitCostDisplay { get; set; }

        /// <summary>
        /// DeepCopy gives the copy a new, possibly empty, list for this field.
        /// </summary>
        public List<int> AssetIDsList { get; set; }
        /// <summary>
        /// Returns a copy whose lists are new instances, so changing them does not change this
        /// filter. Null or empty strings and lists come back as "" and an empty list, not null,
        /// except that a null LocationTypesList stays null.
        /// </summary>
        public SearchViewModel DeepCopy()
        {

            // When anything in the block throws, the exception is passed to Operation.AddSystemBug
            // and the method returns this instance itself. In that case the caller receives the
            // original object rather than a separate one.
            try
            {
                // MemberwiseClone first copies every field shallowly. Fields not reassigned below,
                // such as MinWeight, RegisterDateFrom or AssetCode, keep the source values, and
                // the lists stay shared with the source until each is replaced further down.
                SearchViewModel other = (SearchViewModel)this.MemberwiseClone();

                other.FormCode = string.IsNullOrEmpty(FormCode) ? "" : string.Copy(FormCode);
                other.AssetStateList = string.IsNullOrEmpty(AssetStateList) ? "" : string.Copy(AssetStateList);

                other.LocationName = string.IsNullOrEmpty(LocationName) ? "" : string.Copy(LocationName);
                other.FormCode = string.IsNullOrEmpty(FormCode) ? "" : string.Copy(FormCode);

                other.ClassName = string.IsNullOrEmpty(ClassName) ? "" : string.Copy(ClassName);
                other.ClassPath = string.IsNullOrEmpty(ClassPath) ? "" : string.Copy(ClassPath);




                other.ColorList = string.IsNullOrEmpty(ColorList) ? "" : string.Copy(ColorList);

                other.GroupCode = string.IsNullOrEmpty(GroupCode) ? "" : string.Copy(GroupCode);

                other.GuardenName = string.IsNullOrEmpty(GuardenName) ? "" : string.Copy(GuardenName);

                other.LocationName = string.IsNullOrEmpty(LocationName) ? "" : string.Copy(LocationName);
                other.LocationPath = string.IsNullOrEmpty(LocationPath) ? "" : string.Copy(LocationPath);

                other.LocationTypesText = string.IsNullOrEmpty(LocationTypesText) ? "" : string.Copy(LocationTypesText);


                other.TagTypeList = string.IsNullOrEmpty(TagTypeList) ? "" : string.Copy(TagTypeList);



                // The explicit string fields end up as "" on the copy when the source holds null,
                // so comparing them with null gives a different answer than on the source.
                other.TagID = string.IsNullOrEmpty(TagID) ? "" : string.Copy(TagID);

                // Each list except LocationTypesList gets a new instance even when the source is null. Code that tests the
                // copy for null will therefore see an empty list where the original had null.
                other.AssetStateListID = new List<int>();
                if (AssetStateListID != null && AssetStateListID.Any())
                {
                    other.AssetStateListID.AddRange(AssetStateListID);
                }
                other.ColorListID = new List<int>();
                if (ColorListID != null && ColorListID.Any())
                {
                    other.ColorListID.AddRange(ColorListID);
                }


                // Because null stays null, IsSearchForGurdainship gives the same answer on the
                // copy as on the source. ClassID turning from null into an empty list does not
                // change that answer, since that check treats null, empty and all-zero lists
                // alike.
                other.LocationTypesList = LocationTypesList == null ? null : new List<int>();

                // AddRange copies the int values into the new list, so later edits to either list
                // leave the other unchanged.
                if (LocationTypesList != null && LocationTypesList.Any())
                {
                    other.LocationTypesList.AddRange(LocationTypesList);
                }

                other.TagType = new List<int>();


                if (TagType != null && TagType.Any())
                {
                    other.TagType.AddRange(TagType);
                }

                other.AssetIDsList = new List<int>();

                if (AssetIDsList != null && AssetIDsList.Any())
                {
                    other.AssetIDsList.AddRange(AssetIDsList);
                }

                other.ClassID = new List<int>();


                if (ClassID != null && ClassID.Any())
                {
                    other.ClassID.AddRange(ClassID);
                }

                // These are nullable value types and hold no references, so assigning them gives
                // the copy values that are fully independent of the source.
                other.UpdateFrom = UpdateFrom;
                other.UpdateTo = UpdateTo;

                other.FormID = FormID;

                other.GurdianShipID = GurdianShipID;
                other.HasGuarden = HasGuarden;

                other.IsContainer = IsContainer;
                other.IsDepreciable = IsDepreciable;
                other.IsGrouped = IsGrouped;
                other.IsInMaintance = IsInMaintance;
                other.IsTrackable = IsTrackable;


                other.LocationID = LocationID;
                other.AssetPrice = AssetPrice;
                // Assigned as is, so a null AssetName stays null, unlike the strings handled
                // above.
                other.AssetName = AssetName;



                return other;
            }
            catch (Exception erp)
            {
                Operation.AddSystemBug(erp, "SearchViewModel.DeepCopy", "AssetInspector.Logic", "System");

                return this;
            }
        }


        /// <summary>
        /// Returns true only when all of these hold: a guardian is chosen (not null, 0 or -1),
        /// LocationID is 0, LocationTypesList is null, and ClassID is null, empty or all zeros. For
        /// example, GurdianShipID 5, LocationID 0, LocationTypesList null and ClassID [0] gives
        /// true. Changing ClassID to [0, 3], or setting LocationTypesList to an empty list, gives
        /// false.
        /// </summary>
        public bool IsSearchForGurdainship()
        {
            if (GurdianShipID.HasValue == true && GurdianShipID.Value != 0)
            {
                if (GurdianShipID.Value != -1 && LocationID == 0 && LocationTypesList == null)
                {
                    // Any(e => e != 0) finds a real class ID, so a list such as [0, 0] still
                    // counts as no class.
                    if (ClassID == null || !ClassID.Any(e => e != 0))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

    }
}
