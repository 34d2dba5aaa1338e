/*
 * Audit result per class and location within a session, holding counts of registered, found, extra
 * and missing assets. Session and location are required links through non-null IDs, and ClassID
 * has no navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AuditSessionClassResult
    {
        public int AuditSessionClassResultID { get; set; }
        public int AssetFormAuditSessionID { get; set; }
        [ForeignKey("AssetFormAuditSessionID")]
        public virtual AssetFormAuditSession AssetFormAuditSession { get; set; }
        public int ClassID { get; set; }
        public int LocationID { get; set; }
        [ForeignKey("LocationID")]
        public virtual Location Location { get; set; }
        public int NoOfRegistred { get; set; }
        public int TotalAssetFound { get; set; }
        public int NoOfExtra { get; set; }
        public int NoOfMissing { get; set; }
    }
}
