/*
 * Maps a signature title for an employee and a department; [Key] is needed because SignID does not
 * match the class name, and both links use inferred keys.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class EmployeeSign
    {
        [Key]
        public int SignID { get; set; }
        public virtual Employee Employee { get; set; }
        public virtual EmployeeDeparment EmployeeDeparment { get; set; }
        public bool IsActive { get; set; }
        public string SignTitle { get; set; }
    }
}
