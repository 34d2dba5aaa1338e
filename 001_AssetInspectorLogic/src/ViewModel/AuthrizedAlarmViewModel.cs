/*
 * Carries three integer ids that link a user alarm, an alarm type and a notification type.
 */
namespace AssetInspector.Logic.ViewModel
{
    public class AuthrizedAlarmViewModel
    {
        public int UserAlarmID { get; set; }
        public int AlarmTypeID { get; set; }
        public int AlarmNotificationTypeID { get; set; }
    }
}
