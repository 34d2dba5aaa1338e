/*
 * Sales type lookup with a title, an IsRemoved flag, and a RowNumber held as a string rather than
 * a number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetSalesType
    {
        public int AssetSalesTypeID { get; set; }
        public bool IsRemoved { get; set; }
        public string RowNumber { get; set; }
        public string Title { get; set; }
    }
}
