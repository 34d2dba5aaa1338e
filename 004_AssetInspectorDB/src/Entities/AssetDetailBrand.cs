/*
 * Links an AssetDetail to one Brand; AssetDetail.AssetDetailBrands holds these rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetDetailBrand
    {
        public int AssetDetailBrandID { get; set; }
        public virtual Brand Brand { get; set; }
    }
}
