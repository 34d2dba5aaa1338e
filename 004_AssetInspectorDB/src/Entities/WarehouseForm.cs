using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class WarehouseForm
    {
        public int WarehouseFormID { get; set; }
        public int WarehouseLocationID { get; set; }
        public int WarehouseManagerID { get; set; }
        public int WarehousesSheriffID { get; set; }
    }
}
