using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class v_InvoiceSale
    {
        [Key]
        public int InvoiceSalesID { get; set; }
        public string ExtraUnitCost { get; set; }
        public int FormStateID { get; set; }
        public int InvoiceID { get; set; }
        public int LocationID { get; set; }
        public string LocationName { get; set; }
        public string ManagerName { get; set; }
        public string NumOfItem { get; set; }
        public string SalesCode { get; set; }
        public DateTime SalesDate { get; set; }
        public string UnitCost { get; set; }
        public string Weight { get; set; }
    }
}
