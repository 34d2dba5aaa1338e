/*
 * Lookup of alarm types by AlarmTypeKey; [Key] is needed because AlarmTypeID differs from
 * LTAlarmTypeID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class LTAlarmType
    {
        [Key]
        public int AlarmTypeID { get; set; }
        public string AlarmTypeKey { get; set; }
    }
}
