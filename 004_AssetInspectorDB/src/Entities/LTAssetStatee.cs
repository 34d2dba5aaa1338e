/*
 * Lookup of states by StateName; [Key] marks StateID, and this lookup is separate from
 * LTAssetState.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTAssetStatee
    {
        [Key]
        public int StateID { get; set; }
        public string StateName { get; set; }
    }
}
