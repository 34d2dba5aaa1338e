/*
 * Lookup of asset types by name, keyed through [Key] on AssetTypeID rather than by convention.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTAssetType
    {
        [Key]
        public int AssetTypeID { get; set; }
        public string AssetType { get; set; }
    }
}
