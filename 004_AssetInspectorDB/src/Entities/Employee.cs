/*
 * Maps an employee's names, code, photo, social ID and flags, together with the AssetForms that
 * refer to it and an optional department.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class Employee
    {
        /// <summary>
        /// Starts AssetForms as an empty HashSet so a new, unsaved employee can take forms through
        /// Add instead of meeting a null collection.
        /// </summary>
        public Employee()
        {
            AssetForms = new HashSet<AssetForm>();
        }

        public int EmployeeID { get; set; }
        public virtual ICollection<AssetForm> AssetForms { get; set; }
        public int? DepartmentID { get; set; }
        /// <summary>
        /// Names DepartmentID as the key for EmployeeDeparment; because DepartmentID is an int?, an
        /// employee may have no department.
        /// </summary>
        [ForeignKey("DepartmentID")]
        public virtual EmployeeDeparment EmployeeDeparment { get; set; }
        public string DisplayName { get; set; }
        public string EmployeeCode { get; set; }
        public string EmployeeName { get; set; }
        public string EmployeePhoto { get; set; }
        public string EmployeeSocialID { get; set; }
        public string FirstName { get; set; }
        public int IntgID { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public int LocationID { get; set; }
    }
}
