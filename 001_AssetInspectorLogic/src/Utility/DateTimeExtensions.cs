using System;

namespace AssetInspector.Logic.Utility
{
    public static class DateTimeExtensions
    {
        // The calendar day on the server clock, which every location shares.
        public static DateTime ServerDate(this DateTime date, int? LocationID)
        {
            return date.Date;
        }
    }
}
