/*
 * Lookup of file types, keyed by LTFileTypeID through the class-name-plus-ID convention.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTFileType
    {
        public int LTFileTypeID { get; set; }
        public string FileType { get; set; }
    }
}
