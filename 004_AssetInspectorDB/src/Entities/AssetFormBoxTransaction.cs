/*
 * Box transaction held one-to-one with an asset form through a shared key, and it owns a set of
 * item rows. Cost, quantity and weight are all nullable.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormBoxTransaction
    {
        public AssetFormBoxTransaction()
        {
            // Starting with an empty set lets callers add items to a new instance without a null
            // check.
            AssetFormBoxTransactionItems = new HashSet<AssetFormBoxTransactionItem>();
        }

        [Key, ForeignKey("AssetForm"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int AssetFormBoxTransactionID { get; set; }
        public virtual AssetForm AssetForm { get; set; }
        public virtual ICollection<AssetFormBoxTransactionItem> AssetFormBoxTransactionItems { get; set; }
        public int BoxTransactionTypeID { get; set; }
        public decimal? Cost { get; set; }
        public string CustomerName { get; set; }
        public int? Quantity { get; set; }
        public decimal? Weight { get; set; }
    }
}
