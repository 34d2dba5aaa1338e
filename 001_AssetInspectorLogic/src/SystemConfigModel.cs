/*
 * Reads system configuration rows by enum key and keeps each row it finds in a shared cache region
 * named SystemConfigModel. It returns the value in the current language and derives a true/false
 * integration flag from it.
 */
using AssetInspector.DB;
using AssetInspector.DB.Utility;
using AssetInspector.Logic.ViewModel;
using System;
using System.Linq;

namespace AssetInspector.Logic
{
    public class SystemConfigModel
    {
        /// <summary>
        /// On a cache miss it queries by the enum's integer value and caches only a row that
        /// exists, so a missing key goes to the database on every call. On a hit it casts the
        /// cached object back.
        /// </summary>
        static SystemConfig getSystemConfig(SystemConfigKey key)
        {

            SystemConfig systemConfig = new SystemConfig();

            if (SystemCache.GetData("SystemConfigModel", key.ToString()) == null)
            {
                using (var context = new AssetInspectorEntities())
                {
                    int sysKeyID = (int)key;
                    systemConfig = context.SystemConfigs.Where(e =>
                       e.SystemKeyID == sysKeyID
                    )
                    .SingleOrDefault();
                    if (systemConfig != null)
                    {
                        SystemCache.AddData("SystemConfigModel", key.ToString(), systemConfig);
                    }

                }

            }
            else
                systemConfig = (SystemCache.GetData("SystemConfigModel", key.ToString()) as SystemConfig);

            return systemConfig;
        }
        public static string getSystemConfigValue(SystemConfigKey key, bool isRTL)
        {
            // Any failure is logged and turned into an empty string. This includes a missing row,
            // which comes back as null, and a key with several rows.
            try
            {
                return isRTL ? getSystemConfig(key).SystemKeyValue : getSystemConfig(key).SystemKeyValueEn;
            }
            catch(Exception ex)
            {
                Operation.AddSystemBug(ex, $"SystemConfigModel.getSystemConfigValue : Key {key.ToString()}", "AssetInspector.Logic", "System");
                return string.Empty;
            }
        }
        /// <summary>
        /// Uses the right-to-left value, trimmed and lower-cased: " True " gives true, while the
        /// empty string from a failed read gives false.
        /// </summary>
        public static bool IsIntegrateWithFin => getSystemConfigValue(SystemConfigKey.IntegratedWithFinSystem, true).Trim().ToLower().Equals("true");
    }
}
