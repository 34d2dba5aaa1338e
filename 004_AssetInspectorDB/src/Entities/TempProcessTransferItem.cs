/*
 * Links an asset to a process with IsPendingState and IsTransfer flags; AssetID is a required key
 * to Asset, while both process ids are optional.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class TempProcessTransferItem
    {
        public int TempProcessTransferItemID { get; set; }
        [ForeignKey("AssetID")]
        public virtual Asset Asset { get; set; }
        public int AssetID { get; set; }
        public bool IsPendingState { get; set; }
        public bool IsTransfer { get; set; }
        public int? ProcessID { get; set; }
        public int? TempProcessID { get; set; }
    }
}
