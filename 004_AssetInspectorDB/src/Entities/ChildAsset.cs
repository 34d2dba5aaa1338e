/*
 * Maps a child asset linked to an AssetDetail through an inferred foreign key;
 * ExclusiveSellingPrice is nullable, so readers must allow a missing price.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class ChildAsset
    {
        public int ChildAssetID { get; set; }
        public virtual AssetDetail AssetDetail { get; set; }
        public decimal? ExclusiveSellingPrice { get; set; }
    }
}
