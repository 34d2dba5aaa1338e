/*
 * Extends the classification report row with an asset group code and with available and total
 * asset counts and weights. Each Display attribute names a key that must exist as a static string
 * property on the given resource class, or the label lookup fails.
 */
using AssetInspector.Resuorces;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
using System.ComponentModel.DataAnnotations;

namespace AssetInspector.Logic.ViewModel
{
    public class AssetGroupViewModel : ClassificationReportViewModel
    {
        [Display(Name = "AvailableAssetCount", ResourceType = typeof(ResAsset))]
        public int AvailableAssetCount { get; set; }
     
        [Display(Name = "GroupCode", ResourceType = typeof(ResCommon))]
        public string AssetGroupCode { get; set; }
       
        [Display(Name = "AvailableAssetWeight", ResourceType = typeof(ResAsset))]
        public decimal AvailableAssetWeight { get; set; }

        [Display(Name = "TotalAssetWeight", ResourceType = typeof(ResAsset))]
        public decimal TotalAssetWeight { get; set; }
        }
}
