/*
 * Ties a CurrencyType int to a LocationID and a ClientID with IsLocal, IsActive and IsDeleted
 * flags; none of these ids has a navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class StoreCurrency
    {
        public int StoreCurrencyID { get; set; }
        public int CurrencyType { get; set; }
        public int ClientID { get; set; }
        public int LocationID { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsLocal { get; set; }
    }
}
