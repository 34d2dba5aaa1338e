using AssetInspector.DB;
using AssetInspector.DB.Context;
using AssetInspector.DB.Utility;
using AssetInspector.Logic.ViewModel.Asset;
using AssetInspector.Logic.Utility;
using System.Data.Entity;
using AssetInspector.DB.Context.Asset;

namespace AssetInspector.Logic.Models
{
    /// <summary>
    /// Static holder with no members; the using directives above are the only content in this file.
    /// </summary>
    public static class AssetStatisticsModel
    {
    }
}
