/*
 * Holds the criteria and result fields for searching audit records, with validator attributes on
 * the filter fields and two tri-state display helpers. DeepCopy starts from MemberwiseClone, then
 * gives the copy fresh values for the listed strings and new instances of the three int lists.
 * Each copy therefore owns its own lists, and changing them does not touch the source.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Logic.Validator;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Lookup;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Resources;

namespace AssetInspector.Logic.ViewModel.Auditing
{
    /// <summary>
    /// 
    /// This class is data display type for Seeking audits.
    /// 
    /// property(_GET|_SET)
    ///      FormCode: Audit code (string)
    ///      LocationID: Asset Location ID (int)
    ///      LocationName: Asset Location Name (string)
    ///      AuditLocationID: Auditing Location ID (int)
    ///      AuditLocationName: Auditing Location Name (string)
    ///      ClassID: Asset Classification (Nullable of int)
    ///      ClassName: Asset Classification Name (string)
    ///      ClassPath: Asset Classification Path (string)
    ///      AuditingCycleID: Auditing Cycle ID (int)
    ///      AuditingCycleName: Auditing Cycle Name (string)
    ///      IsFound: Is There an inventory list (bool)
    ///      GroupCode: Assets Group Code (string)
    ///      LocationTypesList: List of Locations (List of int)
    ///      LocationTypesText: Location text (string)
    ///      HasGuarden: Do you have an guardian ? (Nullable of bool)
    ///      GuardenName: Guardian name (string)
    ///      GurdianShipID: GuardianShip ID (Nullabel of int)
    ///      LocationPath: Location Path(string)
    ///      InLocation: Inventory state In the position ? (Nullable of bool)
    ///      TagID: Tag number (string)
    ///      TagType: List of tags (List of int)
    ///      TagTypeList: Tag List Text (string)
    ///      AssetStateListID: List of asset status (List of int)
    /// 
    ///  AuditingReportViewModel()
    ///          Initializes a new instance of the AuditingReportViewModel class.
    /// 
    /// </summary>
    public class AuditingReportViewModel : BaseViewModel
    {
        #region Properties

        /// <summary>
        /// Filter fields. The nullable ones (ClassID, IsFound, InLocation, HasGuarden,
        /// GurdianShipID) can hold null as a value distinct from false or zero.
        /// </summary>
        [Display(Name = "LocationName", ResourceType = typeof(Resuorces.Common.ResCommon))]
        [LocationValidator]
        public int LocationID { get; set; }

        [Display(Name = "AuditLocationName", ResourceType = typeof(Resuorces.Common.ResCommon))]
        [LocationValidator]
        public int AuditLocationID { get; set; }
        
        [ClassificationValidator]
        [Display(Name = "AssetClass", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public int? ClassID { get; set; }
        
        [Display(Name = "AuditingCycle", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public int AuditingCycleID { get; set; }
        
        [Display(Name = "AuditingCycle", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public string AuditingCycleName { get; set; }
        
        [Display(Name = "SearchWithFound", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public bool? IsFound { get; set; }
        
        [Display(Name = "InLocation", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public bool? InLocation { get; set; }
        
        [Display(Name = "TagID", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public string TagID { get; set; }
        
        [Display(Name = "TagType", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public List<int> TagType { get; set; }
        
        [AssetStateValidator]
        [Display(Name = "AssetState", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public List<int> AssetStateListID { get; set; }
        
        [LocationTypeValidator]
        [Display(Name = "LocationTypeName", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public List<int> LocationTypesList { get; set; }
        
        [Display(Name = "SearchWithGurdianShip", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public bool? HasGuarden { get; set; }
        
        [EmployeeValidator]
        [Display(Name = "GurdianShip", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public int? GurdianShipID { get; set; }

        #endregion Properties

        #region TemporaryProperty


        /// <summary>
        /// Display fields filled alongside the filters; apart from the two display helpers below,
        /// they are plain storage.
        /// </summary>
        public string FormCode { get; set; }
        public string AssetStateList { get; set; }
        [Display(Name = "LocationName", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string LocationName { get; set; }
        [Display(Name = "LocationName", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string AuditLocationName { get; set; }
        [Display(Name = "AssetClassName", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public string ClassName { get; set; }
        public string ClassPath { get; set; }
        [Display(Name = "GroupCode", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public string GroupCode { get; set; }
        public string LocationTypesText { get; set; }
        public string GuardenName { get; set; }
        public string LocationPath { get; set; }
        public string TagTypeList { get; set; }
        /// <summary>
        /// Renders the tri-state IsFound: null gives "-", false gives "X" and true gives a check
        /// mark.
        /// </summary>
        public string displayIsFound
        {
            get
            {
                if (!IsFound.HasValue)
                    return "-";

                if (!IsFound.Value)
                    return "X";
                else
                    return "√";
            }
        }
        /// <summary>
        /// Same three-way mapping, applied to InLocation.
        /// </summary>
        public string displayInLocation
        {
            get
            {
                if (!InLocation.HasValue)
                    return "-";

                if (!InLocation.Value)
                    return "X";
                else
                    return "√";
            }
        }
        /// <summary>
        /// UpdateFrom and UpdateTo are both optional; nothing here checks that UpdateFrom comes
        /// before UpdateTo.
        /// </summary>
        [Display(Name = "UpdateFrom", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public DateTime? UpdateFrom { get; set; }
        [Display(Name = "UpdateTo", ResourceType = typeof(Resuorces.Common.ResCommon))]
        public DateTime? UpdateTo { get; set; }
        [Display(Name = "TransferLocationFormID", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public int? FormID { get; set; }
        [Display(Name = "AssetPrice", ResourceType = typeof(Resuorces.Asset.ResAsset))]
        public decimal? AssetPrice { get; set; }
        #endregion TemporaryProperty

        /// <summary>
        /// Make a copy of the object.
        /// </summary>
        /// <returns>the object copy</returns>
        public AuditingReportViewModel DeepCopy()
        {
            try
            {
                // MemberwiseClone copies every field, value types by value and references by
                // reference; the steps below give the copy its own strings and lists.
                AuditingReportViewModel v = (AuditingReportViewModel)this.MemberwiseClone();
                // Each listed string becomes "" in the copy when it is null or empty in the
                // source. A null FormCode in the source therefore reads as "" in the copy, and a
                // null test on the copy no longer matches the source.
                v.FormCode = string.IsNullOrEmpty(this.FormCode) ? "" : string.Copy(this.FormCode);
                v.AssetStateList = string.IsNullOrEmpty(this.AssetStateList) ? "" : string.Copy(this.AssetStateList);
                v.LocationName = string.IsNullOrEmpty(this.LocationName) ? "" : string.Copy(this.LocationName);
                v.FormCode = string.IsNullOrEmpty(this.FormCode) ? "" : string.Copy(this.FormCode);
                v.ClassName = string.IsNullOrEmpty(this.ClassName) ? "" : string.Copy(this.ClassName);
                v.ClassPath = string.IsNullOrEmpty(this.ClassPath) ? "" : string.Copy(this.ClassPath);
                v.GroupCode = string.IsNullOrEmpty(this.GroupCode) ? "" : string.Copy(this.GroupCode);
                v.GuardenName = string.IsNullOrEmpty(this.GuardenName) ? "" : string.Copy(this.GuardenName);
                v.LocationName = string.IsNullOrEmpty(this.LocationName) ? "" : string.Copy(this.LocationName);
                v.LocationPath = string.IsNullOrEmpty(this.LocationPath) ? "" : string.Copy(this.LocationPath);
                v.LocationTypesText = string.IsNullOrEmpty(this.LocationTypesText) ? "" : string.Copy(this.LocationTypesText);
                v.TagTypeList = string.IsNullOrEmpty(this.TagTypeList) ? "" : string.Copy(this.TagTypeList);
                v.TagID = string.IsNullOrEmpty(this.TagID) ? "" : string.Copy(this.TagID);
                
                // Each list is replaced with a new one holding the same items, so adding to or
                // removing from the copy's list leaves the source list unchanged. A null or empty
                // source list becomes an empty list, not null.
                v.AssetStateListID = new List<int>();
                if (AssetStateListID != null && AssetStateListID.Any())
                    v.AssetStateListID.AddRange(AssetStateListID);

                v.LocationTypesList = new List<int>();
                if (LocationTypesList!=null && LocationTypesList.Any())
                    v.LocationTypesList.AddRange(LocationTypesList);

                v.TagType = new List<int>();
                if (TagType != null && TagType.Any())
                    v.TagType.AddRange(TagType);

                // MemberwiseClone already copied these nullable and value fields; assigning them
                // again leaves their values the same.
                v.UpdateFrom = this.UpdateFrom;
                v.UpdateTo = this.UpdateTo;
                v.FormID = this.FormID;
                v.GurdianShipID = this.GurdianShipID;
                v.HasGuarden = this.HasGuarden;
                v.LocationID = this.LocationID;
                v.AssetPrice = this.AssetPrice;
                v.ClassID = this.ClassID;

                // Fields not named above, such as AuditLocationName, AuditingCycleName, IsFound
                // and InLocation, keep the values MemberwiseClone gave them, so AuditLocationName
                // is shared by reference with the source.
                return v;
            }
            catch (Exception ex)
            {
                // On any exception, the error is logged through AddSystemBug and the source
                // instance itself is returned. Callers then hold the same object, and changes made
                // to it reach the original.
                DB.Operation.AddSystemBug(ex, "SearchViewModel.DeepCopy", "AssetInspector.Logic", "System");
                return this;
            }
        }

    }
}
