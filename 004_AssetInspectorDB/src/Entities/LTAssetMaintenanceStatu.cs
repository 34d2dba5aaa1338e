/*
 * Holds only AssetMaintenanceStatusID, marked with [Key] because it does not match the class name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTAssetMaintenanceStatu
    {
        [Key]
        public int AssetMaintenanceStatusID { get; set; }
    }
}
