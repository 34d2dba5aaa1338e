using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class v_ExistingAsset
    {
        public int v_ExistingAssetID { get; set; }
        public int AssetFormAuditItemID { get; set; }
        public int AssetFormAuditSessionID { get; set; }
        public decimal Cost { get; set; }
    }
}
