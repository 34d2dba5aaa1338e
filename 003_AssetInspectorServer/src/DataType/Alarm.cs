/*
 * Empty DataContract types in the alarm namespace; having no DataMember members, each serializes
 * with no values.
 */
using System.Runtime.Serialization;

namespace AssetInspector.DataType.Alarm
{
    [DataContract]
    public class AlarmData
    {
    }

    [DataContract]
    public class AssetAlarmData
    {
    }

    [DataContract]
    public class HardwareAlarmData
    {
    }

    [DataContract]
    public class SystemAlarmRolesData
    {
    }
}
