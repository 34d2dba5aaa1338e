/*
 * Grants one ServiceFunction of a SystemService to a UserGroup; each of the three ids is a
 * non-nullable int named by a ForeignKey attribute, so the mapping treats all three links as
 * required.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class GroupPrivilege
    {
        public int GroupPrivilegeID { get; set; }
        public int GroupID { get; set; }
        public int ServiceFunctionID { get; set; }
        public int ServiceID { get; set; }
        [ForeignKey("GroupID")]
        public virtual UserGroup UserGroup { get; set; }
        [ForeignKey("ServiceFunctionID")]
        public virtual ServiceFunction ServiceFunction { get; set; }
        [ForeignKey("ServiceID")]
        public virtual SystemService SystemService { get; set; }
    }
}
