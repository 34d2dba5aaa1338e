/*
 * Inventory entry for an asset, with a current statistic ID, an optional AuditDate and an
 * IsDeleted flag stored as a column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetInventory
    {
        public int AssetInventoryID { get; set; }
        public int AssetID { get; set; }
        public DateTime? AuditDate { get; set; }
        public int CurrentAssetStatisticID { get; set; }
        public bool IsDeleted { get; set; }
    }
}
