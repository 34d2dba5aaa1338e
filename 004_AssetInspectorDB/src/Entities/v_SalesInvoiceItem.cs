/*
 * One sales invoice line: item description, quantity, total cost, sales code and date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class v_SalesInvoiceItem
    {
        /// <summary>
        /// Marked as the key because InvoiceDetailsID does not follow the key-naming convention for
        /// this class.
        /// </summary>
        [Key]
        public int InvoiceDetailsID { get; set; }
        public string ItemDescription { get; set; }
        public decimal Quantity { get; set; }
        public string SalesCode { get; set; }
        public DateTime SalesDate { get; set; }
        public decimal TotalCost { get; set; }
    }
}
