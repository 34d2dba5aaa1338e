using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class v_AssetsTobeAudited
    {
        public int v_AssetsTobeAuditedID { get; set; }
        public string date { get; set; }
    }
}
