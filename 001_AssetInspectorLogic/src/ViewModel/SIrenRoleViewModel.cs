/*
 * Models one time window of a siren schedule: a day, a start and end time of day, an alarm period
 * and a default flag. Times are nullable TimeSpan values. The hour and minute properties read and
 * rewrite them piecewise so a form can edit each part, and they treat an unset time as 20:00. Text
 * properties render the times and translate the day key through ResDayName.
 */
using AssetInspector.Resuorces.Hardware;
using AssetInspector.Resuorces.Lookup;
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Resources;

namespace AssetInspector.Logic.ViewModel
{
    [ExcludeFromCodeCoverage]
    public class SirenRoleViewModel
    {
        public int SirenRoleID { get; set; }

        public int SirenID { get; set; }

        [Display(Name = "SirenTitle", ResourceType = typeof(ResHardware))]
        public string SirenTitle { get; set; }

        [Display(Name = "FromTime", ResourceType = typeof(ResHardware))]
        public TimeSpan? FromTime { get; set; }

        [Display(Name = "ToTime", ResourceType = typeof(ResHardware))]
        public TimeSpan? ToTime { get; set; }

        [Display(Name = "DayName", ResourceType = typeof(ResHardware))]
        public int DayID { get; set; }

        [Display(Name = "DayName", ResourceType = typeof(ResHardware))]
        public string DayKey { get; set; }

        /// <summary>
        /// Looks the day key up in ResDayName for the current UI culture on every read. A null or
        /// empty key yields an empty string, and ResourceManager returns null for a key it cannot
        /// find.
        /// </summary>
        [Display(Name = "DayName", ResourceType = typeof(ResHardware))]
        public string DayName { 
            get
            {
                if (string.IsNullOrEmpty(DayKey))
                   return string.Empty;

                ResourceManager resourceManager = new ResourceManager(typeof(ResDayName));
                return resourceManager.GetString(DayKey);
            }
        }

        [Display(Name = "AlarmPeriod", ResourceType = typeof(ResHardware))]

        public int AlarmPeriod { get; set; }

        public bool IsDefault { get; set; }

        #region show data
        [Display(Name = "FromTime", ResourceType = typeof(ResHardware))]
        public string FromTimeTitle
        {
            get
            {
                // TimeSpan's default format is hh:mm:ss, so 08:30 shows as "08:30:00", and an
                // unset time shows as an empty string.
                if (FromTime.HasValue)
                    return FromTime.Value.ToString();
                return "";
            }
        }

        [Display(Name = "ToTime", ResourceType = typeof(ResHardware))]
        public string ToTimeTitle
        {
            get
            {
                if (ToTime.HasValue)
                    return ToTime.Value.ToString();
                return "";
            }
        }
        #endregion

        #region Start Time
        public int StartHour
        {
            get
            {
                // An unset start reads as hour 20, the same hour StartMinuts uses when it creates
                // a time, so the two fields stay consistent.
                if (!FromTime.HasValue)
                    return 20;
                else
                    return FromTime.Value.Hours;
            }
            // Keeps the current minutes but always zeroes the seconds: 08:30:15 with StartHour set
            // to 9 becomes 09:30:00. TimeSpan accepts 24 or more hours, so 25 gives 1.01:00:00,
            // whose Hours reads back as 1.
            set
            {
                if (FromTime.HasValue)
                    FromTime = new TimeSpan(value, FromTime.Value.Minutes, 0);
                else
                    FromTime = new TimeSpan(value, 0, 0);
            }
        }

        public int StartMinuts
        {
            get
            {
                if (!FromTime.HasValue)
                    return 0;
                else
                    return FromTime.Value.Minutes;
            }
            // With no start time, setting minutes creates 20:mm:00. Minutes of 60 or more carry
            // into the hour, so setting 75 on 08:00 gives 09:15:00.
            set
            {
                if (FromTime.HasValue)
                    FromTime = new TimeSpan(FromTime.Value.Hours, value, 0);
                else
                    FromTime = new TimeSpan(20, value, 0);
            }
        }
        #endregion

        #region End Time
        /// <summary>
        /// The end-time pair mirrors the start-time pair, with the same 20:00 default and seconds
        /// dropped on each write.
        /// </summary>
        public int EndHour
        {
            get
            {
                if (!ToTime.HasValue)
                    return 20;
                else
                    return ToTime.Value.Hours;
            }
            set
            {
                if (ToTime.HasValue)
                    ToTime = new TimeSpan(value, ToTime.Value.Minutes, 0);
                else
                    ToTime = new TimeSpan(value, 0, 0);
            }
        }

        public int EndMinuts
        {
            get
            {
                if (!ToTime.HasValue)
                    return 0;
                else
                    return ToTime.Value.Minutes;
            }
            set
            {
                if (ToTime.HasValue)
                    ToTime = new TimeSpan(ToTime.Value.Hours, value, 0);
                else
                    ToTime = new TimeSpan(20, value, 0);
            }
        }
        #endregion
    }
}
