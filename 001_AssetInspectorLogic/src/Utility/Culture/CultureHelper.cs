using System.Globalization;

namespace AssetInspector.Logic.Utility.Culture
{
    public static class CultureHelper
    {
        /// <summary>
        /// True when the current UI culture is written right to left (Arabic, Persian, ...).
        /// </summary>
        public static bool IsRighToLeft()
        {
            return CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
        }
    }
}
