/*
 * Timestamped note written by a user about one asset, linked by plain integer IDs without
 * navigation properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetNote
    {
        public int AssetNoteID { get; set; }
        public int AssetID { get; set; }
        public string Note { get; set; }
        public DateTime NoteTime { get; set; }
        public int UserID { get; set; }
    }
}
