using System.Runtime.Serialization;

namespace AssetInspector.DataType.System
{
    /// <summary>
    /// Kind of connected client (Server.ClientHost.Client.Type); no member is named in the code.
    /// </summary>
    [DataContract]
    public enum ClientType
    {
    }

    [DataContract]
    public class AuthInfo
    {
    }

    [DataContract]
    public class SystemCoreData
    {
    }

    [DataContract]
    public class SystemAppData
    {
    }

    [DataContract]
    public class SystemTagFilterData
    {
    }

    [DataContract]
    public class CoreIndicators
    {
    }

    [DataContract]
    public class SyncBranchTable
    {
    }
}
