/*
 * Maps a form process type with two text fields; the first is FormProcessType1 because C# forbids
 * a member named like its enclosing class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class FormProcessType
    {
        [Key]
        public int FormProcessTypeID { get; set; }
        public string FormProcessType1 { get; set; }
        public string ProcessTypeReal { get; set; }
    }
}
