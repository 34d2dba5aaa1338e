/*
 * Tag change recorded on an asset form. It links the form and an RFID tag type through required
 * ints, keeps AssetTagID optional, and holds TID and TagID as strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormEditTag
    {
        public int AssetFormEditTagID { get; set; }
        public int AssetFormID { get; set; }
        [ForeignKey("AssetFormID")]
        public virtual AssetForm AssetForm { get; set; }
        public int? AssetTagID { get; set; }
        public int AssetTypeID { get; set; }
        [ForeignKey("AssetTypeID")]
        public virtual LTRFIDTagType LTRFIDTagType { get; set; }
        public string TID { get; set; }
        public string TagID { get; set; }
    }
}
