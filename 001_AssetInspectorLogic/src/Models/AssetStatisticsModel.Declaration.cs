using AssetInspector.DB;
using AssetInspector.DB.Utility;
using AssetInspector.Logic.ViewModel.Asset;
using AssetInspector.Logic.Utility;
using System.Data.Entity;

namespace AssetInspector.Logic.Models
{
    /// <summary>
    /// Static holder with no members; the using directives above are the only content in this file.
    /// </summary>
    public static partial class AssetStatisticsModel
    {
    }
}
