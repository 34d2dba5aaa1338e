/*
 * Sale report row: invoice, location, form state, sale date and a nullable unit cost.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class v_SaleReport
    {
        /// <summary>
        /// No attribute is needed here: the class name plus ID makes this the key by convention.
        /// </summary>
        public int v_SaleReportID { get; set; }
        public int FormStateID { get; set; }
        public int InvoiceSalesID { get; set; }
        public int LocationID { get; set; }
        public DateTime SalesDate { get; set; }
        public decimal? UnitCost { get; set; }
    }
}
