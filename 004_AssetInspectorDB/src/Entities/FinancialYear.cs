/*
 * Maps a financial year whose start and end dates are nullable; this class does not keep IsDefault
 * unique across rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class FinancialYear
    {
        public int FinancialYearID { get; set; }
        public DateTime? StartDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }
        public bool IsDefault { get; set; }
    }
}
