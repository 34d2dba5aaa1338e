using System.Configuration;
using System.Globalization;

namespace AssetInspector.DB
{
    public static class GlobalSetting
    {
        /// <summary>
        /// appSettings "DefaultInvoiceProfitRate"; 100 when the setting is missing or not a number.
        /// </summary>
        public static decimal DefaultInvoiceProfitRate
        {
            get
            {
                decimal rate;
                if (decimal.TryParse(ConfigurationManager.AppSettings["DefaultInvoiceProfitRate"], NumberStyles.Number, CultureInfo.InvariantCulture, out rate))
                    return rate;
                return 100m;
            }
        }
    }

    public class MySettings
    {
        private static readonly MySettings defaultInstance = new MySettings();

        public static MySettings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// appSettings "DefaultCountry"; 1 when the setting is missing or not a number.
        /// </summary>
        public int DefaultCountry
        {
            get
            {
                int country;
                if (int.TryParse(ConfigurationManager.AppSettings["DefaultCountry"], NumberStyles.Integer, CultureInfo.InvariantCulture, out country))
                    return country;
                return 1;
            }
        }
    }
}
