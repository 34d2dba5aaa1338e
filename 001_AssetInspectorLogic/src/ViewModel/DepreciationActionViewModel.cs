/*
 * Holds only a depreciation plan ID.
 */
namespace AssetInspector.Logic.ViewModel
{
    public class DepreciationActionViewModel
    {
        #region Properties
        public int PlanID { get; set; }
 
        #endregion

    

    }
}
