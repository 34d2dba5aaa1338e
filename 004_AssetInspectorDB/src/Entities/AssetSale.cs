using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetSale
    {
        public int AssetSaleID { get; set; }
        public virtual Asset Asset { get; set; }
        public bool IsRemoved { get; set; }
    }
}
