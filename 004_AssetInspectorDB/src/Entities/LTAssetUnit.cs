/*
 * Lookup of asset units by AssetUnitKey; TempProcessRegistrationItem requires one through
 * AssetUnitID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTAssetUnit
    {
        [Key]
        public int AssetUnitID { get; set; }
        public string AssetUnitKey { get; set; }
    }
}
