/*
 * Lookup of transfer reasons by key, with an IsActive flag; [Key] marks AssetTransferReasonID,
 * which convention would not pick.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTAssetTransferReason
    {
        [Key]
        public int AssetTransferReasonID { get; set; }
        public string AssetTransferReasonKey { get; set; }
        public bool IsActive { get; set; }
    }
}
