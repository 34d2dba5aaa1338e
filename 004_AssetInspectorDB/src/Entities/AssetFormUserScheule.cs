using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetFormUserScheule
    {
        public int AssetFormUserScheuleID { get; set; }
        public int AssetFormID { get; set; }
        public int DayID { get; set; }
        // Times of day are kept as ticks: the store has no time type on every provider.
        public long FromTimeTicks { get; set; }
        public long ToTimeTicks { get; set; }
        [NotMapped]
        public TimeSpan FromTime { get { return TimeSpan.FromTicks(FromTimeTicks); } set { FromTimeTicks = value.Ticks; } }
        [NotMapped]
        public TimeSpan ToTime { get { return TimeSpan.FromTicks(ToTimeTicks); } set { ToTimeTicks = value.Ticks; } }
        public int UserID { get; set; }
    }
}
