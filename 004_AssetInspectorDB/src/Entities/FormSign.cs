/*
 * Links a sign to a ServiceID; SignID is a non-nullable foreign key to EmployeeSign, so the link
 * is required, and the attribute on the navigation names it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class FormSign
    {
        public int FormSignID { get; set; }
        [ForeignKey("SignID")]
        public virtual EmployeeSign EmployeeSign { get; set; }
        public int ServiceID { get; set; }
        public int SignID { get; set; }
    }
}
