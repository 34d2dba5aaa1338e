/*
 * A warehouse: its id plus two names, WarehouseName and W_ArabicName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class Warehouse
    {
        public int WarehouseID { get; set; }
        public string W_ArabicName { get; set; }
        public string WarehouseName { get; set; }
    }
}
