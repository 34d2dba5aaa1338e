/*
 * Holds an asset class profile for display and editing: class code and name, asset type, quantity,
 * supplier, default prices, VAT, default item and weight units, depreciation and container
 * settings. Lookup titles are stored as resource keys in AssetTypeTitle, ItemDefualtUnitTitle and
 * WeightDefualtUnitTitle. Read-only properties turn these keys into localized text through
 * ResourceManager instances that each object creates for itself. Display attributes take their
 * labels from the ResAsset resources. TypeID also carries a Required rule whose message comes from
 * ResErrorMessage.
 */
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Logic.Validator;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.Messages;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using System.Text;

namespace AssetInspector.Logic.ViewModel
{
    public class  AssetProfileViewModel
    {
        
        /// <summary>
        /// Resolves asset type titles against the ResAssetType resources for the AssetType
        /// property.
        /// </summary>
        ResourceManager resMngr = new ResourceManager(typeof(ResAssetType));
        ResourceManager resMngr2 = new ResourceManager(typeof(ResAssetState));
        /// <summary>
        /// Shared by DefualtUnit and WeightDefualtUnit, because both unit titles are keys in the
        /// same ResAssetUnit resource set.
        /// </summary>
        ResourceManager resMngr3 = new ResourceManager(typeof(ResAssetUnit));
        [Display(Name = "AssetClassCode", ResourceType = typeof(ResAsset))]
        public string ClassCode { get; set; }
        public int ClassID { get; set; }
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string ClassName { get; set; }
        [Display(Name = "AssetType", ResourceType = typeof(ResAsset))]
        public string AssetTypeTitle { get; set; }//lookup title

        [Display(Name = "AssetType", ResourceType = typeof(ResAsset))]
        public string AssetType
        {
            get
            {
                // A null or empty key returns "" before GetString is reached, since
                // ResourceManager.GetString throws on a null name. A key with no matching resource
                // yields null rather than an error.
                if (string.IsNullOrEmpty(AssetTypeTitle)) return "";
                return resMngr.GetString(AssetTypeTitle);
            }
        }
        [Display(Name = "Quantity", ResourceType = typeof(ResAsset))]
        public int Quantity { get; set; }
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "AssetType", ResourceType = typeof(ResAsset))]
        public int TypeID { get; set; }
        [Display(Name="SuppliersName",ResourceType=typeof(ResAsset))]
        public string SuppliersName { get; set; }
        [Display(Name = "DefualtPrice", ResourceType = typeof(ResAsset))]
        public decimal DefualtPrice { get; set; }
        [Display(Name = "DefualtUnitPrice", ResourceType = typeof(ResAsset))]
        public decimal DefualtUnitPrice { get; set; }
        [Display(Name = "DefualtSalePrice", ResourceType = typeof(ResAsset))]
        public decimal DefualtSalePrice { get; set; }
        [Display(Name ="DefaultExtraUnitCost" , ResourceType =typeof(ResAsset))]
        public decimal DefaultExtraUnitCost { get; set; }
        [Display(Name = "DefaultProfitUnitAmount", ResourceType = typeof(ResAsset))]
        public decimal DefaultProfitUnitAmount { get; set; }
        [Display(Name = "VAT" ,ResourceType =typeof(ResAsset))]
        public decimal VAT { get; set; }
        [Display(Name = "ItemDefualtUnit", ResourceType = typeof(ResAsset))]
        public string ItemDefualtUnitTitle { get; set; }//lookup title
        /// <summary>
        /// Lookup id for the item unit, kept apart from ItemDefualtUnitTitle, which carries the
        /// resource key used for display.
        /// </summary>
        [Display(Name = "ItemDefualtUnit", ResourceType = typeof(ResAsset))]
        public int ItemDefualtUnitID { get; set; }//lookup AssetUnit

        [Display(Name = "ItemDefualtUnit", ResourceType = typeof(ResAsset))]
        public string DefualtUnit
        {
            get
            {
                // Same guard as AssetType: no title gives string.Empty, and an unknown title gives
                // null from GetString.
                if (string.IsNullOrEmpty(ItemDefualtUnitTitle)) return string.Empty;
                return resMngr3.GetString(ItemDefualtUnitTitle);
            }
        }

        [Display(Name = "WeightDefualtUnit", ResourceType = typeof(ResAsset))]
        public string WeightDefualtUnitTitle { get; set; }//lookup title
        [Display(Name = "WeightDefualtUnit", ResourceType = typeof(ResAsset))]
        public int WeightDefualtUnitID { get; set; }//lookup AssetUnit

        [Display(Name = "WeightDefualtUnit", ResourceType = typeof(ResAsset))]
        public string WeightDefualtUnit
        {
            get
            {
                if (string.IsNullOrEmpty(WeightDefualtUnitTitle)) return string.Empty;
                // Uses the same resMngr3 as DefualtUnit, so a weight unit title must be a key in
                // ResAssetUnit.
                return resMngr3.GetString(WeightDefualtUnitTitle);
            }
        }

        [Display(Name = "DepreciationPercentage", ResourceType = typeof(ResAsset))]
        public double DepreciationPercentage { get; set; }
        [Display(Name = "ContainerDefualtMode", ResourceType = typeof(ResAsset))]
        public int ContainerModeID { get; set; }
        [Display(Name = "ContainerHaveFixedExtraCost", ResourceType = typeof(ResAsset))]
        public bool ContainerHaveFixedExtraCost { get; set; }
    }
}
