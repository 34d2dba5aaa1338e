/*
 * Lookup of location types with a name and a text; Location points here through its optional
 * LocationTypeID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTLocationType
    {
        [Key]
        public int LocationTypeID { get; set; }
        public string LocationTypeName { get; set; }
        public string LocationTypeText { get; set; }
    }
}
