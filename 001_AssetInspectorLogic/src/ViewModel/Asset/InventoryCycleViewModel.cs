/*
 * Holds two plain data shapes with no logic: an audit session's name, identifiers and optional
 * branch, and a lowercase key/value pair of an int key and a string value.
 */
using System;

namespace AssetInspector.Logic.ViewModel.Asset
{
    public class InventoryCycleViewModel
    {
        public string SessionName { get; set; }
        public int AssetFormAuditSessionID { get; set; }
        public string PathID { get; set; }
        public Nullable<int> BranchID { get; set; }
        public int AuditLocationID { get; set; }

    }
    public class InventoryBranchViewModel
    {
        public string value { get; set; }
        public int key { get; set; }
    }
}
