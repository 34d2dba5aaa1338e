/*
 * Form model for a box transaction on assets, extending AssetFormViewModel with customer,
 * quantity, weight, cost, transaction type and target location. Annotations supply localized
 * labels and Required checks, and BoxTransactionTypeName turns the stored type key into display
 * text through the ResBoxTransactionType resources. The isQuantity, isWeight and isFixed flags
 * describe the asset type, while CurrentQuantity and CurrentWeight carry no validation attributes.
 */
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Common;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.Messages;
using System;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using System.Text;
using AssetInspector.Logic.Validator;

namespace AssetInspector.Logic.ViewModel
{
    public class BoxTransactionViewModel : AssetFormViewModel
    {
        #region BoxTransaction Properties{set;get;}
        [Display(Name = "CustomerName", ResourceType = typeof(ResAsset))]
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        public string CustomerName { get; set; }

        /// <summary>
        /// Quantity and AssetWeight are both Required, so validation asks for each one whichever of
        /// isQuantity or isWeight is set.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        [Display(Name = "Quantity", ResourceType = typeof(ResAsset))]
        public int? Quantity { get; set; }
        public double CurrentQuantity { get; set; }

        [Display(Name = "AssetWeight", ResourceType = typeof(ResAsset))]
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        public decimal? AssetWeight { get; set; }
        public decimal? CurrentWeight { get; set; }


        [Display(Name = "CostPrice", ResourceType = typeof(ResAsset))]
        public decimal? CostPrice { get; set; }


        [Display(Name = "BoxTransactionType", ResourceType = typeof(ResAsset))]
        public int BoxTransactionTypeID { get; set; }

        [Display(Name = "BoxTransactionType", ResourceType = typeof(ResAsset))]
        public string BoxTransactionTypeKey { get; set; }

        /// <summary>
        /// Looks up BoxTransactionTypeKey in the ResBoxTransactionType resources with a new
        /// ResourceManager for the current UI culture on every read. A null or empty key, or any
        /// exception from the lookup, yields ResCommon.Error, and a key with no matching resource
        /// yields null from GetString.
        /// </summary>
        [Display(Name = "BoxTransactionType", ResourceType = typeof(ResAsset))]
        public string BoxTransactionTypeName
        {
            get
            {
                try
                {
                    if (!string.IsNullOrEmpty(BoxTransactionTypeKey))
                    {
                        return new ResourceManager(typeof(ResBoxTransactionType)).GetString(this.BoxTransactionTypeKey); ;
                    }
                    else
                    {
                        return ResCommon.Error;
                    }
                }
                catch (Exception)
                {
                    return ResCommon.Error;

                }
            }
        }

        [Display(Name = "ExteraCostUnit", ResourceType = typeof(ResAsset))]
        public decimal? ExteraCostUnit { get; set; }
        #endregion
        #region  Location Properties{set;get;}

        /// <summary>
        /// Unlike LocationName, this ID carries no Required attribute, so only the name is
        /// demanded, while LocationValidator still applies to the ID.
        /// </summary>
        [LocationValidator]
        [Display(Name = "NewLocationName", ResourceType = typeof(ResCommon))]
        public int? LocationID { get; set; }

        [Display(Name = "NewLocationName", ResourceType = typeof(ResCommon))]
        [Required(ErrorMessageResourceType = typeof(ResErrorMessage), ErrorMessageResourceName = "RequiredField")]
        public string LocationName { get; set; }

        public string FullLocationName { get; set; }

        #endregion        
        #region Employee Guardian Properties{set;get;}
        public int? OldEmployeeID { get; set; }
        public string OldEmployeeName { get; set; }
        public string OldEmployeeDepartment { get; set; }
        public int? OldGurdianshipDepID { get; set; }

        #endregion
        #region Asset Type Properties
        public bool isQuantity { get; set; }
        public bool isWeight { get; set; }
        public bool isFixed { get; set; }
        #endregion
    }

}
