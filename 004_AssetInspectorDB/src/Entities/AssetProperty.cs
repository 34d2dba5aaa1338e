/*
 * Name-value property for an asset: FieldNameID picks the field and Value stores its content as a
 * string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetProperty
    {
        public int AssetPropertyID { get; set; }
        public int AssetID { get; set; }
        public int FieldNameID { get; set; }
        public string Value { get; set; }
    }
}
