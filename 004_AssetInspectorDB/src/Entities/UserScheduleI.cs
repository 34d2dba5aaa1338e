using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class UserScheduleI
    {
        public int UserScheduleIID { get; set; }
        public int AssetFormID { get; set; }
        public int DayID { get; set; }
        public TimeSpan FromTime { get; set; }
        public TimeSpan ToTime { get; set; }
        public int UserID { get; set; }
    }
}
