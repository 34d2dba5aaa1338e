/*
 * Entity for assets to be audited: date, class, location and its parent path, employee and Lend,
 * under a composite key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class v_AssetsTobeAudited
    {
        /// <summary>
        /// The key is v_AssetsTobeAuditedID and ObjectID together; Column Order fixes that order,
        /// which key lookups must follow.
        /// </summary>
        [Key, Column(Order = 0)]
        public int v_AssetsTobeAuditedID { get; set; }
        public DateTime date { get; set; }
        [Key, Column(Order = 1)]
        public int ObjectID { get; set; }
        public int ClassID { get; set; }
        public int LocationID { get; set; }
        public string LocationParentPath { get; set; }
        public int EmployeeID { get; set; }
        public string Lend { get; set; }
    }
}
