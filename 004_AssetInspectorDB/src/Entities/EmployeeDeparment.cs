/*
 * Maps a department name keyed by EmployeeDeparmentID; Employee and EmployeeSign both point to it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class EmployeeDeparment
    {
        public int EmployeeDeparmentID { get; set; }
        public string DepartmentName { get; set; }
    }
}
