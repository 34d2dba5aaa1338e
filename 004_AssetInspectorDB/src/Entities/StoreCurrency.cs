using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class StoreCurrency
    {
        public int StoreCurrencyID { get; set; }
        public string CurrencyType { get; set; }
    }
}
