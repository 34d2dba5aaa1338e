/*
 * Returned portion of one sold line, tied to AssetFormSaleItem by a required key. It holds the
 * returned quantity and weight, VAT-split prices, tax and discount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormSaleReturnItem
    {
        public int AssetFormSaleReturnItemID { get; set; }
        public int AssetFormSaleItemID { get; set; }
        [ForeignKey("AssetFormSaleItemID")]
        public virtual AssetFormSaleItem AssetFormSaleItem { get; set; }
        public virtual AssetTransactionLog AssetTransactionLog { get; set; }
        public decimal Discount { get; set; }
        public decimal PriceAfterVAT { get; set; }
        public decimal PriceBeforeVAT { get; set; }
        public decimal ReturnedQuantity { get; set; }
        public decimal? ReturnedWeight { get; set; }
        public decimal Tax { get; set; }
        /// <summary>
        /// TaxesPercentage is a double here but a nullable decimal on AssetFormSaleItem, so copying
        /// it across needs a cast and a null check.
        /// </summary>
        public double TaxesPercentage { get; set; }
    }
}
