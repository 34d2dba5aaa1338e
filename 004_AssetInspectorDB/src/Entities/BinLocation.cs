/*
 * Maps a bin row keyed by BinLocationID through the naming convention; Area has no scalar key
 * property, so its foreign-key column is inferred.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class BinLocation
    {
        public int BinLocationID { get; set; }
        public virtual Area Area { get; set; }
        public string B_ArabicName { get; set; }
        public string BinName { get; set; }
    }
}
