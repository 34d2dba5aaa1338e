/*
 * Carries one line item of a sale form: the asset and its class, original versus sale quantity,
 * weight, unit price, extra unit cost and profit, totals before and with VAT, discount, tax, the
 * user and the asset's tags. Members marked [DataMember] travel through data contract
 * serialization. The computed display properties (full class name, container mark, total price,
 * tag text and weight unit name) are not data members and are evaluated on each read.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Resources;
using System.Runtime.Serialization;
using System.Text;
using AssetInspector.Common;
using AssetInspector.DB;
using AssetInspector.Logic.Utility.Culture;
using AssetInspector.Resuorces;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.Sales;

namespace AssetInspector.Logic.ViewModel
{
    [DataContract]
    public class OrderDataItemViewModel
    {

        [DataMember]
        public int ClassID { get; set; }

        [DataMember]
        public int? ParentClassID { get; set; }

        [DataMember]
        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string ClassName { get; set; }

        [Display(Name = "AssetClassName", ResourceType = typeof(ResAsset))]
        public string FullClassName
        {
            get
            {
                return Operation.GetFullClassName(ParentClassPath, ClassName, CultureHelper.IsRighToLeft());
            }
            // Assigning this property has no effect; every read recomputes the name from
            // ParentClassPath and ClassName.
            set
            {
            }
        }

        [DataMember]
        public string ParentClassPath { get; set; }

        [DataMember]
        [Display(Name = "AssetClassPhoto", ResourceType = typeof(ResAsset))]
        public string ClassPhoto { get; set; }

        [DataMember]
        [Display(Name = "AssetClassCode", ResourceType = typeof(ResAsset))]
        public string ClassCode { get; set; }

        [DataMember]
        [Display(Name = "LevelClassCode", ResourceType = typeof(ResAsset))]
        public string LevelClassCode { get; set; }

        [DataMember]
        public int AssetFormSaleItemID { get; set; }
        [DataMember]
        public int AssetID { get; set; }

        [DataMember]
        public decimal SalePrice { get; set; }
        [DataMember]
        public double OrignalQuantity { get; set; }
        [DataMember]
        public double SaleQuantity { get; set; }
        [DataMember]
        public decimal OrignalWieght { get; set; }
        [DataMember]
        public decimal SaleWieght { get; set; }
        [DataMember]
        public decimal SaleUnitPrice { get; set; }
        [DataMember]
        public decimal OrignalUnitPrice { get; set; }
        [DataMember]
        public decimal SaleExtraUnitCost { get; set; }
        [DataMember]
        public decimal OrignalExtraUnitCost { get; set; }
        [DataMember]
        public decimal SaleProfitUnitAmount { get; set; }
        [DataMember]
        public decimal OrignalProfitUnitAmount { get; set; }
        [DataMember]
        public decimal TotalPriceBeforeVAT { get; set; }
        [DataMember]
        public decimal TotalPriceWithVAT { get; set; }
        [DataMember]
        public bool IsContainer { get; set; }
        public string displayIsContainer
        {
            get
            {
                if (IsContainer)
                    return "√";
                else
                    return "X";
            }
        }

        /// <summary>
        /// Multiplies the sale weight by the original unit price, not by SaleUnitPrice; for
        /// SaleWieght 2.5 and OrignalUnitPrice 40 the result is 100. Assignments are discarded.
        /// </summary>
        public decimal TotalPrice
        {
            get
            {
                return SaleWieght * OrignalUnitPrice;
            }
            set
            {
            }
        }

        [DataMember]
        public decimal Discount { get; set; }
        [DataMember]
        public decimal Tax { get; set; }

        [DataMember]
        public int UserID { get; set; }

        [DataMember]
        [Display(Name = "UserName", ResourceType = typeof(ResSales))]
        public string UserName { get; set; }

        [DataMember]
        public bool IsCanceld { get; set; }

        [DataMember]
        public List<AssetTagDataViewModel> TagList { get; set; }

        /// <summary>
        /// Formats each tag's TagID with Helper.FormatTag4D, passing 2 as its second argument, and
        /// joins the results with " - ". TagList must be set before this is read, since Select
        /// throws on null, and an empty list yields an empty string.
        /// </summary>
        [Display(Name = "TagID", ResourceType = typeof(ResAsset))]
        public string stringifyTagList
        {
            get
            {
                return string.Join(" - ", TagList.Select(e => Helper.FormatTag4D(e.TagID, 2)));
            }
        }

        /// <summary>
        /// Looks WieghtUnitValue up in ResAssetUnit on each read. Unlike the bill-level version
        /// there is no catch, so a null key throws ArgumentNullException, and a key missing from
        /// the resources returns null.
        /// </summary>
        public string WieghtUnit
        {
            get
            {
                ResourceManager rm = new ResourceManager(typeof(ResAssetUnit));
                return rm.GetString(WieghtUnitValue);
            }
            set
            {

            }
        }

        public string WieghtUnitValue { get; set; }

        public decimal? SaleStonesPercentage { get; set; }
    }
}
