/*
 * One custom field value of an asset, held in a date column or one of two string columns, with its
 * field definition reached through LTAssetCustomConfiguration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetCustomField
    {
        public int AssetCustomFieldID { get; set; }
        public int AssetID { get; set; }
        public DateTime? FieldValue_Date { get; set; }
        public string FieldValue_String { get; set; }
        public string FieldValue_String_Number { get; set; }
        public virtual LTAssetCustomConfiguration LTAssetCustomConfiguration { get; set; }
    }
}
