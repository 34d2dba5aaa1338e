/*
 * Maintenance form held one-to-one with an asset form through a shared, non-generated key, and it
 * owns its maintenance lines. It records the date, location and supervisor, and may also hold a
 * type and an expected return date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetMaintenanceForm
    {
        public AssetMaintenanceForm()
        {
            // The set starts empty, so lines can be added before the first save.
            AssetFormMaintenanceItems = new HashSet<AssetFormMaintenanceItem>();
        }

        [Key, ForeignKey("AssetForm"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int AssetMaintenanceFormID { get; set; }
        public virtual AssetForm AssetForm { get; set; }
        public virtual ICollection<AssetFormMaintenanceItem> AssetFormMaintenanceItems { get; set; }
        public DateTime? ExpectedReturnDate { get; set; }
        public DateTime MaintananceDate { get; set; }
        public int MaintenanceLocationID { get; set; }
        public int? MaintenanceTypeID { get; set; }
        public int SupervisorID { get; set; }
    }
}
