/*
 * Audit session record attached to one asset form and tied to the audited location and to lookup
 * rows for its type and status. EndDate is nullable, so a session can be stored without an end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormAuditSession
    {
        /// <summary>
        /// Shared key: it equals the owning AssetForm's ID and is not database-generated, so it
        /// must be assigned before insert.
        /// </summary>
        [Key, ForeignKey("AssetForm"), DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int AssetFormAuditSessionID { get; set; }
        public virtual AssetForm AssetForm { get; set; }
        public int AuditLocationID { get; set; }
        public int AuditSessionTypeID { get; set; }
        public int AuditStatusID { get; set; }
        [ForeignKey("AuditLocationID")]
        public virtual Location Location { get; set; }
        public string SessionName { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public virtual LTAuditSessionType LTAuditSessionType { get; set; }
        [ForeignKey("AuditStatusID")]
        public virtual LTAuditSessionStatu LTAuditSessionStatu { get; set; }
    }
}
