/*
 * Empty DataContract types for employee and tracking data; each serializes with no values.
 */
using System.Runtime.Serialization;

namespace AssetInspector.DataType.Employee
{
    [DataContract]
    public class EmployeeData
    {
    }

    [DataContract]
    public class EmployeeTrackingData
    {
    }

    [DataContract]
    public class EmployeeTrackingLogData
    {
    }
}
