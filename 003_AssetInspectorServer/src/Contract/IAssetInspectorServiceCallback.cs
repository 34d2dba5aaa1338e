using System.ServiceModel;

namespace AssetInspector.Server.Contract
{
    /// <summary>
    /// Pushes to the web client (Server.ClientHost.Client.SendToWebClient). No operation is named in the code.
    /// </summary>
    [ServiceContract]
    public interface IAssetInspectorServiceCallback
    {
    }
}
