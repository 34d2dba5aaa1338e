/*
 * Links one user to one process type by their two ids, keyed by its own row id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class UserProcessType
    {
        public int UserProcessTypeID { get; set; }
        public int ProcessTypeID { get; set; }
        public int UserID { get; set; }
    }
}
