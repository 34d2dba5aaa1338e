/*
 * Maps a location class with code, name, photo and ParentClassPath text; [Key] marks ClassId
 * because it differs from LocationClassID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LocationClass
    {
        [Key]
        public int ClassId { get; set; }
        public string ClassCode { get; set; }
        public string ClassName { get; set; }
        public string ClassPhoto { get; set; }
        public bool IsDeleted { get; set; }
        public string ParentClassPath { get; set; }
    }
}
