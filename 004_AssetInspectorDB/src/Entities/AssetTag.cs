/*
 * RFID tag bound to one asset, with a TID, a byte value, a country and a creation date. It also
 * has optional links to a tag type and to a PredefindTag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetTag
    {
        public int AssetTagID { get; set; }
        [ForeignKey("AssetID")]
        public virtual Asset Asset { get; set; }
        public int AssetID { get; set; }
        public string ByteValue { get; set; }
        public int CountryID { get; set; }
        public DateTime CreationDate { get; set; }
        [ForeignKey("TagTypeID")]
        public virtual LTRFIDTagType LTRFIDTagType { get; set; }
        /// <summary>
        /// The string TagID is itself the foreign key, so PredefindTag must be keyed by a matching
        /// string.
        /// </summary>
        [ForeignKey("TagID")]
        public virtual PredefindTag Prefinedtag { get; set; }
        public string TID { get; set; }
        public string TagID { get; set; }
        public int? TagTypeID { get; set; }
    }
}
