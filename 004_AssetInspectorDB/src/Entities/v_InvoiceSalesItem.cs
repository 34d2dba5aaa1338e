/*
 * Mapped to v_InvoiceSalesItems; each row holds a form state and an item state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    [Table("v_InvoiceSalesItems")]
    public partial class v_InvoiceSalesItem
    {
        /// <summary>
        /// The class name plus ID, so this is the key by convention.
        /// </summary>
        public int v_InvoiceSalesItemID { get; set; }
        public int FormStateID { get; set; }
        public int ItemStateID { get; set; }
    }
}
