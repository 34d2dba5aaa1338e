/*
 * Current price record for an asset, sharing the asset's key one-to-one. All price figures are
 * nullable, while LastPriceDate and UpdateTransactionID are required.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetPrice
    {
        public virtual Asset Asset { get; set; }
        /// <summary>
        /// This key is assigned, not generated: set it to the asset's ID before insert, because it
        /// is also the foreign key.
        /// </summary>
        [Key, ForeignKey("Asset"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int AssetID { get; set; }
        public decimal? CostPrice { get; set; }
        public decimal? CurrentPrice { get; set; }
        public decimal? ExtraUnitCost { get; set; }
        public decimal? FirstPrice { get; set; }
        public DateTime LastPriceDate { get; set; }
        public decimal? ProfitUnitAmount { get; set; }
        public decimal? SalePrice { get; set; }
        public int UpdateTransactionID { get; set; }
    }
}
