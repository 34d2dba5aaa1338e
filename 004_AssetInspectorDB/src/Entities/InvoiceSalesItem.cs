/*
 * Maps one invoice line; [Key] names InvoiceDetailsID because it differs from the class name, and
 * since InvoiceSalesID, Quantity, TotalCost and Weight are nullable, totals over lines must allow
 * for missing values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class InvoiceSalesItem
    {
        [Key]
        public int InvoiceDetailsID { get; set; }
        public string Description { get; set; }
        public int FormStateID { get; set; }
        public int? InvoiceSalesID { get; set; }
        public int ItemStateID { get; set; }
        public int LocationID { get; set; }
        public decimal? Quantity { get; set; }
        public decimal? TotalCost { get; set; }
        public decimal? Weight { get; set; }
        public int? KaratID { get; set; }
    }
}
