/*
 * Maps a template by TemplateType; [Key] marks BilingTemplateID, which the naming convention would
 * not find.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class FormBilingualTemplate
    {
        [Key]
        public int BilingTemplateID { get; set; }
        public string TemplateType { get; set; }
    }
}
