/*
 * Lookup of process types with key text, an optional ServiceID and a TableColor;
 * TempProcess.ProcessType holds its ProcessTypeID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTProcessType
    {
        [Key]
        public int ProcessTypeID { get; set; }
        public string ProcessTypKey { get; set; }
        public int? ServiceID { get; set; }
        public string TableColor { get; set; }
    }
}
