/*
 * Maps one gold Price on a Date, keyed by ID; nothing in this class stops two rows from sharing a
 * Date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class DailyGoldPrice
    {
        public int ID { get; set; }
        public DateTime Date { get; set; }
        public decimal Price { get; set; }
    }
}
