/*
 * A stored file of an asset: AssetID ties it to the asset, and FileGuid is kept as a string rather
 * than a Guid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFile
    {
        public int AssetFileID { get; set; }
        public int AssetID { get; set; }
        public string FileGuid { get; set; }
        public string FileName { get; set; }
        public string FileType { get; set; }
    }
}
