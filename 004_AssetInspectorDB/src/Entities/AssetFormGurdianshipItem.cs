/*
 * Guardianship form line for one asset, with its old and new state IDs; the transaction and
 * process IDs are nullable. The class declares no navigation properties, so every link is a bare
 * ID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormGurdianshipItem
    {
        public int AssetFormGurdianshipItemID { get; set; }
        public int AssetID { get; set; }
        public int? AssetTransactionID { get; set; }
        public int GurdianshipFormID { get; set; }
        public int NewStateStateID { get; set; }
        public int OldAssetStateID { get; set; }
        public int? ProcessID { get; set; }
    }
}
