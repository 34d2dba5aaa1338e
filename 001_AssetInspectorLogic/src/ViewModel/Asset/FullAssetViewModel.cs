using AssetInspector.Common;
using AssetInspector.DB;
using AssetInspector.Resuorces.Lookup;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Resources;
using AssetInspector.Resuorces.Common;

namespace AssetInspector.Logic.ViewModel.Asset
{
    public class FullAssetViewModel
    {
        /// <summary>
        /// ID
        /// </summary>
        public int AssetID { get; set; }
        /// <summary>
        /// Code
        /// </summary>
        public int AssetCode { get; set; }

        /// <summary>
        /// Composed Class + Code
        /// </summary>
        public string AssetIDCode
        {
            get
            {
                return this.AssetClass.ClassCode + "-" + this.AssetCode.ToString().PadLeft(6, '0');
            }
        }
        public int AssetClassID { get; set; }
        public int AssetLocationID { get; set; }
        public Nullable<int> GurdianShipFormID { get; set; }
        public string AssetName { get; set; }
        public List<AssetTag> AssetTags { get; set; }
        /// <summary>
        /// Manufactuer Serial Number
        /// </summary>
        public string ManufactureSN { get; set; }
        public DateTime RegisterDate { get; set; }
        public LTAssetUnit AssetUnit { get; set; }
        public LTAssetUnit AssetWeightUnit { get; set; }
        public double Weight { get; set; }
        public double Quantity { get; set; }
        public bool IsContainer { get; set; }
        public bool IsDepreciable { get; set; }
        public bool IsInMaintenance { get; set; }
        public bool IsPendingState { get; set; }
        public bool IsRecieved { get; set; }
        public bool IsRemoved { get; set; }
        public bool IsTrackable { get; set; }
        public string Notes { get; set; }
        public LTAssetState AssetState { get; set; }
        public LTAssetMaintenanceStatu AssetMaintenanceStatus { get; set; }
        public AssetsClassfication AssetClass { get; set; }

        /// <summary>
        /// List from root to direct parent and later on go to parents parent till it reaches root of all classifications
        /// </summary>
        public List<AssetsClassfication> FullClassParents { get; set; }
        public Location AssetLocation { get; set; }

        public string LocationTypeName
        {
            get
            {
                if (!string.IsNullOrEmpty(this.AssetLocation.LTLocationType.LocationTypeText))
                {
                    ResourceManager resourceManager = new ResourceManager(typeof(ResLocationType));
                    return resourceManager.GetString(this.AssetLocation.LTLocationType.LocationTypeText);
                }
                else
                {
                    return ResCommon.Error;
                }
            }
        }

        /// <summary>
        /// List from root to direct parent and later go to parents parents til it reaches root od all locations
        /// </summary>
        public List<Location> FullLocationParents { get; set; }
        public Employee AssetGuardian { get; set; }

    }
}
