/*
 * Pairs a UserID with an AlarmTypeID and an AlarmNotificationTypeID as plain ints, with no
 * navigation to LTAlarmType.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class UserAlarm
    {
        public int UserAlarmID { get; set; }
        public int AlarmNotificationTypeID { get; set; }
        public int AlarmTypeID { get; set; }
        public int UserID { get; set; }
    }
}
