/*
 * Sale return form held one-to-one with its own AssetForm through a shared key, which also points
 * through AssetSaleFormID at a second AssetForm for the sale. It owns the returned lines and
 * stores totals, taxes, discount, seller, PoSID and location.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormSaleReturn
    {
        public AssetFormSaleReturn()
        {
            // The set is empty on construction, so return lines can be added at once.
            AssetFormSaleReturnItems = new HashSet<AssetFormSaleReturnItem>();
        }

        public virtual AssetForm AssetForm { get; set; }
        [Key, ForeignKey("AssetForm"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int AssetFormID { get; set; }
        public virtual ICollection<AssetFormSaleReturnItem> AssetFormSaleReturnItems { get; set; }
        /// <summary>
        /// Two navigations reach AssetForm, so each one has its own key property: AssetFormID for
        /// this form and AssetSaleFormID for the sale form.
        /// </summary>
        public int AssetSaleFormID { get; set; }
        [ForeignKey("AssetSaleFormID")]
        public virtual AssetForm SaleAssetForm { get; set; }
        public DateTime CreateDate { get; set; }
        public int LocationID { get; set; }
        [ForeignKey("LocationID")]
        public virtual Location Location { get; set; }
        public decimal NetPrice { get; set; }
        public int PoSID { get; set; }
        public string SaleReturnFormCode { get; set; }
        public int SellerUserID { get; set; }
        public decimal TotalDiscount { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal TotalTaxes { get; set; }
    }
}
