/*
 * Maintenance plan entity with only a key. The [Key] attribute is needed because MaintenancePlanID
 * doesn't match EF's ID naming convention for this class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetMaintenancePlan
    {
        [Key]
        public int MaintenancePlanID { get; set; }
    }
}
