/*
 * Warehouse details of an asset form, one row per form, sharing the form's key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class WarehouseForm
    {
        /// <summary>
        /// The database does not generate this key, so it must be set to the id of an existing
        /// AssetForm before saving.
        /// </summary>
        [Key, ForeignKey("AssetForm"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int WarehouseFormID { get; set; }
        public virtual AssetForm AssetForm { get; set; }
        public int WarehouseLocationID { get; set; }
        public int WarehouseManagerID { get; set; }
        public int WarehousesSheriffID { get; set; }
    }
}
