/*
 * One line of a box transaction, naming an asset and the AssetTransactionLog row it was recorded
 * under, with optional quantity, weight and ExteraCostUnit.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormBoxTransactionItem
    {
        public int AssetFormBoxTransactionItemID { get; set; }
        public int AssetID { get; set; }
        public int AssetTransactionID { get; set; }
        /// <summary>
        /// This link is required because AssetTransactionID is a non-nullable int.
        /// </summary>
        [ForeignKey("AssetTransactionID")]
        public virtual AssetTransactionLog AssetTransactionLog { get; set; }
        public decimal? ExteraCostUnit { get; set; }
        public int? Quantity { get; set; }
        public decimal? Weight { get; set; }
    }
}
