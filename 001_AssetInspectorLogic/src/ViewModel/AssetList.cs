/*
 * Pairs an asset ID with a nullable PorcessID.
 */
namespace AssetInspector.Logic.ViewModel
{
    public class AssetList
    {
        public int AssetID { get; set; }
        public int? PorcessID { get; set; }
    }
}
