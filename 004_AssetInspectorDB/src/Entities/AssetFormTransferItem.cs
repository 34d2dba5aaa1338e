/*
 * Transfer line that moves one asset from FromLocationID to ToLocationID within a transfer form,
 * recording its old and new state. Asset is a required link through the non-null AssetID, and
 * ProcessID alone may be null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormTransferItem
    {
        public int AssetFormTransferItemID { get; set; }
        [ForeignKey("AssetID")]
        public virtual Asset Asset { get; set; }
        public int AssetID { get; set; }
        public int AssetTransactionID { get; set; }
        public int AssetTransferFormID { get; set; }
        public int FromLocationID { get; set; }
        public int NewAssetStateID { get; set; }
        public int OldAssetStateID { get; set; }
        public int? ProcessID { get; set; }
        public int ToLocationID { get; set; }
    }
}
