/*
 * Reuses every property of BaseLicensesViewModel under a separate type name, adding nothing.
 */
namespace AssetInspector.Logic.ViewModel
{
    public class BranchViewModel : BaseLicensesViewModel
    {

    }
}
