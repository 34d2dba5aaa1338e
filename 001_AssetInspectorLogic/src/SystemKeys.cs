/*
 * Provides a fixed list of asset state IDs that are treated as destroy or sale states.
 */
using AssetInspector.DB;
using System.Collections.Generic;

namespace AssetInspector.Logic
{
    public class SystemKeys
    {
        public static List<int> DestroyAssetStateList
        {
            // Builds a new list on each read, so a caller that changes it does not affect other
            // callers.
            get
            {
                return new List<int>
                {
                    (int)AssetStateKeys.SystemDestroy,
                    (int)AssetStateKeys.WaitForDestroy,
                    (int)AssetStateKeys.WaitToBeSold,
                    (int)AssetStateKeys.WaitForStartToSale
                };
            }
        }
    }
}
