/*
 * Represents an editable location with Arabic and English names, a code, a type, and child, asset
 * and hardware counts. Several getters are derived on every read. The display name picks a
 * language by the current culture's text direction, and the full name is built from the parent
 * path and that display name. The type name is resolved from LocationTypeKey through a
 * ResLocationType resource manager held per instance. The type id is checked by a Required rule
 * plus LocationTypeValidator.
 */
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Logic.Validator;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Hardware;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.Messages;
using System.ComponentModel.DataAnnotations;
using System.Resources;

namespace AssetInspector.Logic.ViewModel
{
    public class LocationViewModel : BaseViewModel
    {
        /// <summary>
        /// id and LocationID share one backing value, so setting either changes both.
        /// </summary>
        public int id { get; set; }
        public int LocationID { get { return id; } set { id = value; } }
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        [LocationTypeValidator]
        public int LocationTypeID { get; set; }
        public int? ParentLocationID { get; set; }
        [Display(Name = "LocationCode", ResourceType = typeof(ResCommon))]
        public string LocationCode { get; set; }
        public string LevelLocationCode { get; set; }
        public string _LocationCode
        {
            get
            {
                int hasCode = 0;
                // Numeric codes are zero-padded to four characters, e.g. "7" becomes "0007".
                // Longer ones such as "12345" stay as they are, and non-numeric or null codes
                // return unchanged.
                if (!int.TryParse(LocationCode, out hasCode))
                {
                    return LocationCode;
                }
                return LocationCode.PadLeft(4, '0');

            }
        }
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationName
        {
            get
            {
                // Outside right-to-left cultures, the English name wins when present and falls
                // back to the Arabic one; right-to-left cultures always show the Arabic name,
                // which is the required one.
                if (!CultureHelper.IsRighToLeft())
                {
                    if (!string.IsNullOrEmpty(LocationNameEn))
                        return LocationNameEn;
                    else
                        return LocationNameAr;
                }
                else
                {
                    return LocationNameAr;
                }
            }
        }
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string LocationNameAr { get; set; }
        [Display(Name = "LocationNameEn", ResourceType = typeof(ResCommon))]
        public string LocationNameEn { get; set; }
        [Display(Name = "LocationName", ResourceType = typeof(ResCommon))]
        public string FullLocationName
        {
            get
            {
                return Operation.GetFullLocationName(LocationParentPath, LocationName, CultureHelper.IsRighToLeft());
            }
        }
        public string LocationParentPath { get; set; }
        public string LocationTypeKey { get; set; }
        [Display(Name = "LocationTypeName", ResourceType = typeof(ResCommon))]
        public string LocationTypeName
        {
            get
            {
                // A null or empty key gives an empty string; a key missing from ResLocationType
                // gives null.
                if (LocationTypeKey != null && LocationTypeKey != "")
                {
                 return resMngr.GetString(LocationTypeKey);
                }
                return "";
            }
        }
        public bool hasChildren { get; set; }
        [Display(Name = "AssetCount", ResourceType = typeof(ResAsset))]
        public int AssetCount { get; set; }
        [Display(Name = "HardwareCount", ResourceType = typeof(ResHardware))]
        public int HardwareCount { get; set; }
        [Display(Name = "ChildernCount", ResourceType = typeof(ResAsset))]
        public int ChildernCount { get; set; }

        private ResourceManager resMngr = new ResourceManager(typeof(ResLocationType));

    }
}
