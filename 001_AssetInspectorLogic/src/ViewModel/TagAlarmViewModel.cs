/*
 * Extends the alarm row with the asset tied to a tag: its identity, registered location, class,
 * photos, tag list, guardianship and reader details. Several display values are computed on each
 * read from stored fields: a zero-padded asset code, full location and class names built with the
 * current text direction, a formatted tag id and a room locator text. The guardianship id is
 * checked by EmployeeValidator.
 */
using AssetInspector.Common;
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Logic.Validator;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Hardware;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.ViewModel
{
    public class TagAlarmViewModel : AlarmViewModel
    {
        public int AssetID { get; set; }
        [Display(Name = "AssetName", ResourceType = typeof(ResAsset))]
        public string AssetName { get; set; }
        [Display(Name = "AssetCode", ResourceType = typeof(ResAsset))]
        public string AssetIDCode { get { return AssetID.ToString().PadLeft(8, '0'); } }
        [Display(Name = "RegLocationName", ResourceType = typeof(ResHardware))]
        public string RegLocationName { get; set; }
        public string RegLocationParentPath { get; set; }
        [Display(Name = "RegLocationName", ResourceType = typeof(ResHardware))]
        public int RegLocationID { get; set; }
        [Display(Name = "RegLocationName", ResourceType = typeof(ResCommon))]
        public string FullRegLocationName
        {
            get
            {
                // Works like the inherited FullLocationName but uses the registered-location path
                // and name instead of the alarm's location.
                return Operation.GetFullLocationName(RegLocationParentPath, RegLocationName, CultureHelper.IsRighToLeft());
            }
        }
        public string ParentClassPath { get; set; }
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string ClassName { get; set; }
        [Display(Name = "AssetClass", ResourceType = typeof(ResAsset))]
        public string ClassCode { get; set; }
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string FullClassName
        {
            get
            {
                // Built through Operation.GetFullClassName from the parent class path, the class
                // name and the current text direction, and recomputed on every read.
                return Operation.GetFullClassName(ParentClassPath, ClassName, CultureHelper.IsRighToLeft());
            }
        }
        [Display(Name = "AssetClassPhoto", ResourceType = typeof(ResAsset))]
        public string ClassPhoto { get; set; }
        public string AssetPhoto { get; set; }
        public List<AssetTagViewModel> TagList { get; set; }
        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string TagID { get; set; }
        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string ShowTagID { get { return Helper.FormatTag4D(TagID, 2); } }
        [EmployeeValidator]
        public int? GurdianShipID { get; set; }
        [Display(Name = "GurdianShip", ResourceType = typeof(ResCommon))]
        public string EmployeeName { get; set; }
        [Display(Name = "GurdianShipDep", ResourceType = typeof(ResCommon))]
        public string GurdianShipDepName { get; set; }
        [Display(Name = "ReaderIP", ResourceType = typeof(ResHardware))]
        public string ReaderIP { get; set; }
        [Display(Name = "AntennaName", ResourceType = typeof(ResHardware))]
        public string AntennaName { get; set; }
        public int SSI { get; set; }
        public int? SSIA { get; set; }
        public int? SSIB { get; set; }
        public int? RoomLocatorID { get; set; }
        /// <summary>
        /// A null room locator shows the localized ResCommon.Without text; otherwise the id is
        /// shown as its number.
        /// </summary>
        public string RoomLocator { get { if (!RoomLocatorID.HasValue) { return ResCommon.Without; } else { return RoomLocatorID.Value.ToString(); } } }
    }
}
