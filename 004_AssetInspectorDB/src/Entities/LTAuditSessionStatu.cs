/*
 * Lookup of audit session statuses by name; [Key] marks AuditSessionStatusID because it differs
 * from the class name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTAuditSessionStatu
    {
        [Key]
        public int AuditSessionStatusID { get; set; }
        public string AuditSessionStatusName { get; set; }
    }
}
