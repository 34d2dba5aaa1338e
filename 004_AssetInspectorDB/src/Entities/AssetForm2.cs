/*
 * Places one asset on a form with a serial number, title and template; AssetFormID is the key
 * column for AssetForm, and the context exposes these rows as AssetForm2.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetForm2
    {
        public int AssetForm2ID { get; set; }
        public virtual Asset Asset { get; set; }
        [ForeignKey("AssetFormID")]
        public virtual AssetForm AssetForm { get; set; }
        public int AssetFormID { get; set; }
        public int AssetID { get; set; }
        public int BilingualTemplateID { get; set; }
        public virtual Location Location { get; set; }
        public int SerialNumber { get; set; }
        public string Title { get; set; }
    }
}
