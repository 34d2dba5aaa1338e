using System.Collections.Concurrent;

namespace AssetInspector.DB.Utility
{
    /// <summary>
    /// In-process cache of objects by region and key. Entries stay until the process ends.
    /// </summary>
    public static class SystemCache
    {
        private static readonly ConcurrentDictionary<(string Region, string Key), object> items =
            new ConcurrentDictionary<(string Region, string Key), object>();

        /// <summary>
        /// The stored object, or null when nothing is stored under region and key.
        /// </summary>
        public static object GetData(string region, string key)
        {
            object value;
            items.TryGetValue((region, key), out value);
            return value;
        }

        /// <summary>
        /// Stores value under region and key, replacing what was there.
        /// </summary>
        public static void AddData(string region, string key, object value)
        {
            items[(region, key)] = value;
        }
    }
}
