/*
 * Describes a branch sales report. It holds the branch identity and location path, a list of
 * SalesItemViewModel lines, report totals, and per-asset detail columns such as class, serial
 * number, sale price and sale type.
 */
using AssetInspector.DB;
using System;
using System.Collections.Generic;

namespace AssetInspector.Logic.ViewModel
{
    public class SalesReportViewModel
    {
        public int BranchID { get; set; }
        public string BranchCode{ get; set; }
        public string BranchName { get; set; }
        public string LocationParentPath { get; set; }
        public List<SalesItemViewModel> SalesItem { get; set; }

        public DateTime Date { get; set; }
        public decimal Cost { get; set; }
        public int Count { get; set; }
        public decimal BranType { get; set; }

        /// <summary>
        /// The asset detail fields sit beside the branch fields in one flat object. NetRefurbs and
        /// AssetSaleType are nullable, so an asset can lack them, while SP and NetSP default to
        /// zero.
        /// </summary>
        public int AssetDetailId { get; set; }
        public string Class { get; set; }
        public int AssetClassID { get; set; }
        public string Classification { get; set; }
        public string Manufacturer { get; set; }
        public string Description { get; set; }
        public string SerialNo { get; set; }
        public string Colour { get; set; }
        public string Brand { get; set; }
        public string Labels { get; set; }
        public string AssetTag { get; set; }
        public decimal SP { get; set; }
        public string Type { get; set; }
        public string Sold { get; set; }
        public decimal? NetRefurbs { get; set; }
        public decimal NetSP { get; set; }
        public string Source { get; set; }
        public StockSaleType? AssetSaleType { get; set; }

        /// <summary>
        /// SalesItem starts as an empty list, so lines can be added straight away.
        /// </summary>
        public SalesReportViewModel()
        {
            SalesItem = new List<SalesItemViewModel>();
        }
    }
}
