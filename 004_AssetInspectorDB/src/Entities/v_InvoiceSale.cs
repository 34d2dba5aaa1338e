/*
 * Sales invoice summary row mapped to v_InvoiceSales: the invoice, location and manager names,
 * item count, sales code, date, and nullable cost and weight figures.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    [Table("v_InvoiceSales")]
    public partial class v_InvoiceSale
    {
        /// <summary>
        /// InvoiceSalesID matches neither Id nor the class name plus ID, so it has to be marked as
        /// the key.
        /// </summary>
        [Key]
        public int InvoiceSalesID { get; set; }
        public decimal? ExtraUnitCost { get; set; }
        public int FormStateID { get; set; }
        public int InvoiceID { get; set; }
        public int LocationID { get; set; }
        public string LocationName { get; set; }
        public string ManagerName { get; set; }
        public int NumOfItem { get; set; }
        public string SalesCode { get; set; }
        public DateTime SalesDate { get; set; }
        public decimal? UnitCost { get; set; }
        public decimal? Weight { get; set; }
    }
}
