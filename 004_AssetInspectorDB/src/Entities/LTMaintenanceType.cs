/*
 * Lookup of maintenance type names; [Key] marks MaintenanceTypeID because the convention looks for
 * LTMaintenanceTypeID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTMaintenanceType
    {
        [Key]
        public int MaintenanceTypeID { get; set; }
        public string MaintenanceTypeName { get; set; }
    }
}
