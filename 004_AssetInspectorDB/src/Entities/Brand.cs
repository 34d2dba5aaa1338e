/*
 * Maps a brand with its BrandTitle; BrandID becomes the key through the class-name-plus-ID naming
 * convention.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class Brand
    {
        public int BrandID { get; set; }
        public string BrandTitle { get; set; }
    }
}
