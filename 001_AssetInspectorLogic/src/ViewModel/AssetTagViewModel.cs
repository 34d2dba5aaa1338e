/*
 * Carries one tag linked to an asset, pairing the current tag ID and type with a proposed new tag
 * ID and type. Type names are resolved at read time from stored resource keys.
 */
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.Messages;
using System.ComponentModel.DataAnnotations;
using System.Resources;

namespace AssetInspector.Logic.ViewModel
{
    public class AssetTagViewModel
    {
        #region Proprities
        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string TagID { get; set; }

        /// <summary>
        /// Shows TagID through Common.Helper.FormatTag4D with argument 2, the same call the asset
        /// views use for their tag strings.
        /// </summary>
        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string ShowTagID { get { return Common.Helper.FormatTag4D(TagID, 2); } }

        /// <summary>
        /// Each read creates a ResourceManager and looks TagTypeKey up in ResTagType for the
        /// current UI culture. An empty or null key returns ResCommon.Error, and a key missing from
        /// the resources returns null. NewTagType follows the same rule for NewTagTypeKey.
        /// </summary>
        [Display(Name = "TagType", ResourceType = typeof(ResAsset))]
        public string TagType { get { if (!string.IsNullOrEmpty(TagTypeKey)) return new ResourceManager(typeof(ResTagType)).GetString(TagTypeKey); else return ResCommon.Error; } }

        public string TagTypeKey { get; set; }

        public string TID { get; set; }

        public string NewTID { get; set; }

        public int TagTypeID { get; set; }

        public int AssetTagID { get; set; }

        [Display(Name = "NewTagID", ResourceType = typeof(ResAsset))]
        public string NewTagID { get; set; }

        public string NewTagType { get { if (!string.IsNullOrEmpty(NewTagTypeKey)) return new ResourceManager(typeof(ResTagType)).GetString(NewTagTypeKey); else return ResCommon.Error; } }
        public string NewTagTypeKey { get; set; }
        [Display(Name = "NewTagType", ResourceType = typeof(ResAsset))]
        public int NewTagTypeID { get; set; }

        public int AssetID { get; set; }
        /// <summary>
        /// Zero-pads AssetID to eight digits, so 1234 becomes "00001234"; longer numbers are not
        /// cut.
        /// </summary>
        [Display(Name = "AssetIDCode", ResourceType = typeof(ResAsset))]
        public string AssetIDCode { get { return AssetID.ToString().PadLeft(8, '0'); } }
        #endregion
    }
}
