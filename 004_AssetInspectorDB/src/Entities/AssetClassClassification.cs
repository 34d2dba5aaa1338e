/*
 * A row keyed by AssetClassClassificationID that links to a Classification; EF's conventions
 * choose the link's key column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetClassClassification
    {
        public int AssetClassClassificationID { get; set; }
        public virtual Classification Classification { get; set; }
    }
}
