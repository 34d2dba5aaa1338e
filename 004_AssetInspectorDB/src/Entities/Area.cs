/*
 * An area row, keyed by AreaID under EF's naming convention, with two name columns, A_ArabicName
 * and AreaName.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class Area
    {
        public int AreaID { get; set; }
        public string A_ArabicName { get; set; }
        public string AreaName { get; set; }
    }
}
