/*
 * Returns the financial year flagged IsDefault, or null when none is flagged; if several are
 * flagged, whichever the database returns first.
 */
using AssetInspector.DB;
using System.Linq;

namespace AssetInspector.Logic.Model
{
    public static class CommonModel
    {
        public static FinancialYear GetDefaultFinancialYear(AssetInspectorEntities Context)
        {
            return Context.FinancialYears.FirstOrDefault(e => e.IsDefault);
        }
    }
}
