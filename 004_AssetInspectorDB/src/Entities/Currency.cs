/*
 * Maps a currency code and title for a ClientID; IsActive and IsDeleted are separate flags, so a
 * row can be inactive without being deleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class Currency
    {
        public int CurrencyID { get; set; }
        public int ClientID { get; set; }
        public string Code { get; set; }
        public string Title { get; set; }
        public bool IsActive { get; set; }
        public bool IsDeleted { get; set; }
    }
}
