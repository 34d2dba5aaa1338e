/*
 * Maps a tag id with an IsUsed flag; the caller supplies the string key, and the database never
 * generates it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class PredefindTag
    {
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public string TagID { get; set; }
        public bool IsUsed { get; set; }
    }
}
