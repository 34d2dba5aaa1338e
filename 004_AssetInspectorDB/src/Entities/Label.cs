/*
 * Maps a label name keyed by LabelID through the class-name-plus-ID convention.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class Label
    {
        public int LabelID { get; set; }
        public string LabelName { get; set; }
    }
}
