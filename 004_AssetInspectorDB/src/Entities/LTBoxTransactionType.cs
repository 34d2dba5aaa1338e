/*
 * Lookup of box transaction types by name; [Key] marks BoxTransactionTypeID because it differs
 * from the class name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTBoxTransactionType
    {
        [Key]
        public int BoxTransactionTypeID { get; set; }
        public string BoxTransactionTypeName { get; set; }
    }
}
