/*
 * Maps a tag filter string with an IsActive flag; IsHardwareFilter and IsSoftwareFilter are
 * independent, so one row can set both.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class SystemTagFilter
    {
        [Key]
        public int TagFilterID { get; set; }
        public bool IsActive { get; set; }
        public bool IsHardwareFilter { get; set; }
        public bool IsSoftwareFilter { get; set; }
        public string TagFilter { get; set; }
    }
}
