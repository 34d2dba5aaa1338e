using System.ServiceModel;

namespace AssetInspector.Server.Contract
{
    /// <summary>
    /// Alarm pushes to the client application (Server.ClientHost.Client.SendAlarmToClient). No operation is named in the code.
    /// </summary>
    [ServiceContract]
    public interface IAssetInspectorAlarmCallback
    {
    }
}
