/*
 * Sale header held one-to-one with an asset form through the shared key AssetFormID, and it owns
 * the sold items and the income items. It stores totals, taxes, discount, seller, PoSID and
 * location, and OriginalFormID is its only nullable field.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormSale
    {
        public AssetFormSale()
        {
            // Both collections start empty, so items can be added to a new sale before it is
            // saved.
            AssetFormSaleIncomItems = new HashSet<AssetFormSaleIncomItem>();
            AssetFormSaleItems = new HashSet<AssetFormSaleItem>();
        }

        public decimal ArtPrice { get; set; }
        public virtual AssetForm AssetForm { get; set; }
        /// <summary>
        /// This is both key and foreign key: the sale's ID is its AssetForm's ID, and it is
        /// assigned by the caller, never generated.
        /// </summary>
        [Key, ForeignKey("AssetForm"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int AssetFormID { get; set; }
        public virtual ICollection<AssetFormSaleIncomItem> AssetFormSaleIncomItems { get; set; }
        public virtual ICollection<AssetFormSaleItem> AssetFormSaleItems { get; set; }
        public decimal Avarez { get; set; }
        public decimal BuyPrice { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime EffectiveDate { get; set; }
        public decimal Fazakat { get; set; }
        public virtual FormFilling FormFilling { get; set; }
        public decimal InvestmentRate { get; set; }
        public string ItemName { get; set; }
        public decimal Jaryan { get; set; }
        public int LocationID { get; set; }
        [ForeignKey("LocationID")]
        public virtual Location Location { get; set; }
        public decimal NetPrice { get; set; }
        public int? OriginalFormID { get; set; }
        public int PaymentMethodID { get; set; }
        public int PoSID { get; set; }
        /// <summary>
        /// Quantity is a decimal here, while the line items use double for OrignalQuantity and
        /// SaleQuantity.
        /// </summary>
        public decimal Quantity { get; set; }
        public string Reciver { get; set; }
        public string ReciverTaxNum { get; set; }
        public int SalesTypeID { get; set; }
        public int SellerUserID { get; set; }
        public decimal TotalDiscount { get; set; }
        public decimal TotalPrice { get; set; }
        public decimal TotalTaxes { get; set; }
        public decimal UnitSalePrice { get; set; }
    }
}
