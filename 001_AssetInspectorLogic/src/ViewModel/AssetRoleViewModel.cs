/*
 * Adds per-asset alarm and reader-sensitivity settings on top of the base location data. It
 * carries the asset's class, tag, zone and alarm role, plus an IsSelected flag. The full class
 * name is computed on each read rather than stored.
 */
namespace AssetInspector.Logic.ViewModel
{
    using AssetInspector.DB;
    using AssetInspector.Logic.Utility.Culture;
    using System;
    using System.ComponentModel.DataAnnotations;

    public class AssetRoleViewModel : BaseLocationViewModel
    {


        public int AssetID { get; set; }
        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "AssetClassName")]
        public string ClassName { get; set; }
        public string ParentClassPath { get; set; }

        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "AssetClassName")]
        public string FullClassName { get { return Operation.GetFullClassName(ParentClassPath, ClassName, CultureHelper.IsRighToLeft()); } }

        [Display(ResourceType = typeof(Resuorces.Asset.ResAsset), Name = "TagID")]
        public string TagID { get; set; }

        [Display(ResourceType = typeof(Resuorces.Common.ResCommon), Name = "FormID")]
        public Nullable<int> AssetRoleFormID { get; set; }

        public Nullable<int> ZoneID { get; set; }

        [Display(ResourceType = typeof(Resuorces.Common.ResCommon), Name = "Zone")]
        public string Zone { get; set; }
        /// <summary>
        /// Has no Display attribute, unlike the settings below.
        /// </summary>
        public int SystemAlarmRoleID { get; set; }

        /// <summary>
        /// The two sensitivities are doubles and the confirmation count is an int; no range checks
        /// are applied in this class.
        /// </summary>
        [Display(ResourceType = typeof(Resuorces.Settings.ResSettings), Name = "ReadingGateSensitivety")]
        public double ReadingGateSensitivety { get; set; }

        [Display(ResourceType = typeof(Resuorces.Settings.ResSettings), Name = "NearstReaderChangeSensitivety")]
        public double NearstReaderChangeSensitivety { get; set; }

        [Display(ResourceType = typeof(Resuorces.Settings.ResSettings), Name = "NumberToBeSureForNearstReader")]
        public int NumberToBeSureForNearstReader { get; set; }

        [Display(ResourceType = typeof(Resuorces.Common.ResCommon), Name = "IsSelected")]
        public bool IsSelected { get; set; }
    }
}
