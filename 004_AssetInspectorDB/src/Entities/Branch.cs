/*
 * Holds a branch's IsActive and IsDeleted flags and its LocationID, a plain int with no navigation
 * tying it to a Location row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class Branch
    {
        public int BranchID { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public int LocationID { get; set; }
    }
}
