/*
 * A log row tied to one warehouse and one bin location through its two navigation properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class WarehouseStatusLog
    {
        public int WarehouseStatusLogID { get; set; }
        public virtual BinLocation BinLocation { get; set; }
        public virtual Warehouse Warehouse { get; set; }
    }
}
