/*
 * Lookup of tag types; TempAssetTag requires one through TagTypeID, which matches the [Key] here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTRFIDTagType
    {
        [Key]
        public int TagTypeID { get; set; }
        public string TagType { get; set; }
    }
}
