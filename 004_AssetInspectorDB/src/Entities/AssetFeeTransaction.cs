/*
 * A fee record of an asset; lacking an AssetID property, its link from Asset.AssetFeeTransactions
 * uses a key column that EF names itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFeeTransaction
    {
        public int AssetFeeTransactionID { get; set; }
        public bool AffDelete { get; set; }
        public DateTime? AffTransactionDate { get; set; }
        public virtual FeeType FeeType { get; set; }
    }
}
