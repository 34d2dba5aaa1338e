using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class v_DestroyedAsset
    {
        public int v_DestroyedAssetID { get; set; }
        public int AssetFormAuditSessionID { get; set; }
        public decimal ItemTotalCost { get; set; }
    }
}
