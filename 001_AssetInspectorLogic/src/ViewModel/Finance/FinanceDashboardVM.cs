/*
 * Holds eight decimal totals for a finance dashboard: net book value, current-year depreciation,
 * accumulated depreciation and fair value, each also given as a separate Accessories total.
 */
namespace AssetInspector.Logic.ViewModel.Finance
{
    public class FinanceDashboardVM
    {
        public decimal SumNetBookValue { get; set; }
        public decimal SumNetBookValueAccessories { get; set; }
        public decimal SumCurrentYearDepreciation { get; set; }
        public decimal SumCurrentYearDepreciationAccessories { get; set; }
        public decimal SumAccmulatedDepreciation { get; set; }
        public decimal SumAccmulatedDepreciationAccessories { get; set; }
        public decimal SumFairValue { get; set; }
        public decimal SumFairValueAccessories { get; set; }
    }
}
