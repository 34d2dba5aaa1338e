/*
 * Extra descriptive data that an Asset reaches through its optional AssetDetailID: codes, serials,
 * model, class, color, maker, and sets of brands and labels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetDetail
    {
        /// <summary>
        /// Collections start empty so brands and labels can be added to a new detail before it is
        /// saved.
        /// </summary>
        public AssetDetail()
        {
            AssetDetailBrands = new HashSet<AssetDetailBrand>();
            AssetLabels = new HashSet<AssetLabel>();
        }

        public int AssetDetailID { get; set; }
        public virtual AssetsClassfication AssetClass { get; set; }
        public virtual ICollection<AssetDetailBrand> AssetDetailBrands { get; set; }
        public virtual ICollection<AssetLabel> AssetLabels { get; set; }
        public string AssetQRCode { get; set; }
        public string AssetSerialNo { get; set; }
        public virtual Color Color { get; set; }
        public string CustomRefNo { get; set; }
        public virtual Manufacturer Manufacturer { get; set; }
        public string Model { get; set; }
        /// <summary>
        /// Nullable enum, which EF stores as its integer value; null leaves the sale type unset.
        /// </summary>
        public StockSaleType? SaleType { get; set; }
        public string SerialNo { get; set; }
    }
}
