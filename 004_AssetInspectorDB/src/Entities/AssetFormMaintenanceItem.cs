/*
 * Maintenance line for one asset, carrying a department, a source type and three separate reason
 * IDs; only MaintenanceLocationID may be null. AssetMaintenanceForm holds these rows in its
 * AssetFormMaintenanceItems set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormMaintenanceItem
    {
        public int AssetFormMaintenanceItemID { get; set; }
        public int AssetID { get; set; }
        public int DepartmentID { get; set; }
        public int FormItemSourceTypeID { get; set; }
        public int? MaintenanceLocationID { get; set; }
        public int MaintenanceReasonID { get; set; }
        public int ReasonID { get; set; }
        public int TransferReasonID { get; set; }
    }
}
