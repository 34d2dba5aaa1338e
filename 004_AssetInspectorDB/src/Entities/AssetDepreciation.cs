/*
 * Depreciation figures for an asset, tied to it by AssetID and to a method by
 * DepreciationMethodID; the monetary and rate values are nullable decimals, so each may be absent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetDepreciation
    {
        public int AssetDepreciationID { get; set; }
        public int AssetID { get; set; }
        public decimal? CostValueRate { get; set; }
        public int DepreciationMethodID { get; set; }
        public decimal? DepreciationRate { get; set; }
        public DateTime? EstimatedOutOfServiceDate { get; set; }
        public decimal? EstimatedSalvageValue { get; set; }
        public decimal? LastDepreciatedValue { get; set; }
    }
}
