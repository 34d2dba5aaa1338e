/*
 * One asset checked during an audit session, with IsFound and InLocation stored as separate flags.
 * Both the session and the asset are required links through their integer IDs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AuditSessionPresentAsset
    {
        public int AuditSessionPresentAssetID { get; set; }
        public int AssetFormAuditSessionID { get; set; }
        [ForeignKey("AssetFormAuditSessionID")]
        public virtual AssetFormAuditSession AssetFormAuditSession { get; set; }
        public int AssetID { get; set; }
        [ForeignKey("AssetID")]
        public virtual Asset Asset { get; set; }
        public bool IsFound { get; set; }
        public bool InLocation { get; set; }
    }
}
