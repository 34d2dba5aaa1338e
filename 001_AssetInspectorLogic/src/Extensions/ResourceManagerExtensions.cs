using System.Resources;

namespace AssetInspector.Logic.Extensions
{
    public static class ResourceManagerExtensions
    {
        // The entry in the current UI culture, else the key itself.
        public static string GetLocalizedString(this ResourceManager resourceManager, string key)
        {
            if (string.IsNullOrEmpty(key))
                return key;
            return resourceManager.GetString(key) ?? key;
        }
    }
}
