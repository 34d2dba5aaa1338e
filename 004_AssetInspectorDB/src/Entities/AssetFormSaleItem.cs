/*
 * Sold line in a sale form, linking the asset, its AssetTransactionLog row and, optionally, the
 * AssetFormSale header. It keeps the asset's original price, unit price, weight, quantity and cost
 * figures beside the values actually sold. It also holds VAT-split prices, tax, discount and
 * cancel details.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormSaleItem
    {
        public int AssetFormSaleItemID { get; set; }
        [ForeignKey("AssetID")]
        public virtual Asset Asset { get; set; }
        /// <summary>
        /// This is nullable, so the link to AssetFormSale is optional and the item can be saved
        /// without a header.
        /// </summary>
        public int? AssetFormID { get; set; }
        [ForeignKey("AssetFormID")]
        public virtual AssetFormSale AssetFormSale { get; set; }
        public int AssetID { get; set; }
        public int AssetTransactionID { get; set; }
        [ForeignKey("AssetTransactionID")]
        public virtual AssetTransactionLog AssetTransactionLog { get; set; }
        public int CancelReasonID { get; set; }
        public decimal Discount { get; set; }
        public bool IsCanceled { get; set; }
        public int ModifyFormID { get; set; }
        public decimal OriginalExtraUnitCost { get; set; }
        public decimal OriginalProfitUnitAmount { get; set; }
        public decimal OrignalPrice { get; set; }
        /// <summary>
        /// Quantities are double while weights and prices are decimal. Only SaleQuantity,
        /// SaleStonesPercentage and TaxesPercentage may be null.
        /// </summary>
        public double OrignalQuantity { get; set; }
        public decimal OrignalUnitPrice { get; set; }
        public decimal OrignalWieght { get; set; }
        public decimal PriceAfterVAT { get; set; }
        public decimal PriceBeforeVAT { get; set; }
        public decimal SaleExtraUnitCost { get; set; }
        public decimal SalePrice { get; set; }
        public decimal SaleProfitUnitAmount { get; set; }
        public double? SaleQuantity { get; set; }
        public decimal? SaleStonesPercentage { get; set; }
        public decimal SaleUnitPrice { get; set; }
        public decimal SaleWeight { get; set; }
        public int SellerUserID { get; set; }
        public decimal Tax { get; set; }
        public decimal? TaxesPercentage { get; set; }
    }
}
