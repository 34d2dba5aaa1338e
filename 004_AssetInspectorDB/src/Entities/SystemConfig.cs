/*
 * Maps a configuration value and its SystemKeyValueEn counterpart under an int key that the caller
 * assigns, because the database generates none.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class SystemConfig
    {
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int SystemKeyID { get; set; }
        public string SystemKeyValue { get; set; }
        public string SystemKeyValueEn { get; set; }
    }
}
