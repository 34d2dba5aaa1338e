/*
 * Holds only its key and a Label navigation, and no ForeignKey attribute is set for that
 * navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetLabel
    {
        public int AssetLabelID { get; set; }
        public virtual Label Label { get; set; }
    }
}
