using System;
using System.Configuration;
using System.Threading;

namespace AssetInspector.Logic.Models
{
    // Ambient values of the statistics: top location and client from appSettings, the user set per call flow.
    public static class Common
    {
        private static readonly AsyncLocal<int?> loginUserID = new AsyncLocal<int?>();

        public static int? LocationID { get { return AppSettingInt("LocationID"); } }

        public static int? ClientID { get { return AppSettingInt("ClientID"); } }

        // Falls back to appSettings "LoginUserID" when the caller has set none.
        public static int? LoginUserID
        {
            get { return loginUserID.Value ?? AppSettingInt("LoginUserID"); }
            set { loginUserID.Value = value; }
        }

        // True when the AssetInspectorEntities connection string names a MySQL provider.
        public static bool IsMySqlDatabase
        {
            get
            {
                var connection = ConfigurationManager.ConnectionStrings["AssetInspectorEntities"];
                return connection != null && connection.ProviderName != null && connection.ProviderName.IndexOf("MySql", StringComparison.OrdinalIgnoreCase) >= 0;
            }
        }

        private static int? AppSettingInt(string key)
        {
            int value;
            return int.TryParse(ConfigurationManager.AppSettings[key], out value) ? value : (int?)null;
        }
    }
}
