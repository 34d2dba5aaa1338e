/*
 * Records a TagID for a process together with its tag type; TagTypeID is a required foreign key to
 * LTRFIDTagType, while ProcessID is a plain int.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class TempAssetTag
    {
        public int TempAssetTagID { get; set; }
        [ForeignKey("TagTypeID")]
        public virtual LTRFIDTagType LTRFIDTagType { get; set; }
        public int ProcessID { get; set; }
        public string TagID { get; set; }
        public int TagTypeID { get; set; }
    }
}
