/*
 * Lookup of asset states by name, each with an IsDisableTracking flag; TempProcessRegistrationItem
 * requires one through AssetStateID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTAssetState
    {
        [Key]
        public int AssetStateID { get; set; }
        public string AssetState { get; set; }
        public bool IsDisableTracking { get; set; }
    }
}
