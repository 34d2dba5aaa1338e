/*
 * Tag snapshot recorded with an asset transaction, keeping TagID, TID and a required tag type.
 * AssetTransactionLog gathers these rows in its AssetTagTransactionLogs set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetTagTransactionLog
    {
        [Key]
        public int AssetTagTransactionID { get; set; }
        public int AssetTransactionID { get; set; }
        public int AssetID { get; set; }
        public string TagID { get; set; }
        public int TagTypeID { get; set; }
        public string TID { get; set; }
        [ForeignKey("TagTypeID")]
        public virtual LTRFIDTagType LTRFIDTagType { get; set; }
    }
}
