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
        public TimeSpan FromTime { get; set; }
        public TimeSpan ToTime { get; set; }
        public int UserID { get; set; }
    }
}
