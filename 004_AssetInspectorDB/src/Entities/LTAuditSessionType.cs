/*
 * Lookup of audit session types by name; [Key] marks AuditSessionTypeID because the convention
 * would not find it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTAuditSessionType
    {
        [Key]
        public int AuditSessionTypeID { get; set; }
        public string AuditSessionTypeName { get; set; }
    }
}
