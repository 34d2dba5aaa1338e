/*
 * Invoice summary for a location over a period starting at FromDate, with an optional count and
 * optional net and total weights. AssetTypeIDs and AssetTypeCategoryIDs are stored as strings
 * rather than integers, and IsRemoved is a stored flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetInvoice
    {
        public int AssetInvoiceID { get; set; }
        public int? AssetCount { get; set; }
        public string AssetInvoiceNum { get; set; }
        public int AssetLocID { get; set; }
        public decimal? AssetNetWeigth { get; set; }
        public string AssetSaleTypeWeight { get; set; }
        public decimal? AssetTotalWeigth { get; set; }
        public string AssetTypeCategoryIDs { get; set; }
        public string AssetTypeIDs { get; set; }
        public DateTime FromDate { get; set; }
        public bool IsRemoved { get; set; }
    }
}
