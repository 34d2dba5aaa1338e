/*
 * Names one attached file of an asset; AssetID matches Asset's key name, which lets EF's
 * convention pair it with Asset.AssetAttachments.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetAttachment
    {
        public int AssetAttachmentID { get; set; }
        public int AssetID { get; set; }
        public string AttachmentFileName { get; set; }
        public string AttachmentFilePath { get; set; }
        public virtual SystemTransaction SystemTransaction { get; set; }
    }
}
