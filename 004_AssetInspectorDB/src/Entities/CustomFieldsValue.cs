/*
 * Stores one custom field value for an asset as FieldValue text plus a numeric FieldValueId, with
 * TitleAR and TitleEN; AssetId is a plain int without navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class CustomFieldsValue
    {
        public int CustomFieldsValueID { get; set; }
        public int AssetId { get; set; }
        public string FieldValue { get; set; }
        public int FieldValueId { get; set; }
        public string TitleAR { get; set; }
        public string TitleEN { get; set; }
    }
}
