/*
 * Holds the record for one connected client: three callback channels for web, alarm and
 * branch-update notifications, plus identity, credentials, registration state and location. Every
 * property is a plain pass-through to its field, with no validation, so any value a caller assigns
 * is returned unchanged. Dispose follows the usual dispose pattern but only marks the object as
 * disposed.
 */
using System;
using System.Linq;
namespace AssetInspector.Server.ClientHost
{
    public class Client : IDisposable
    {
        /// <summary>
        /// the events execute in the Web Client
        /// </summary>
        private AssetInspector.Server.Contract.IAssetInspectorServiceCallback _Events;
        /// <summary>
        /// Reference-type field, so this stays null until assigned and callers invoking it need a
        /// non-null check.
        /// </summary>
        public AssetInspector.Server.Contract.IAssetInspectorServiceCallback SendToWebClient
        {
            get { return _Events; }
            set { _Events = value; }
        }
        /// <summary>
        /// the events execute in the Client Application in the LoginHost
        /// </summary>
        private AssetInspector.Server.Contract.IAssetInspectorAlarmCallback _AlarmEvents;
        public AssetInspector.Server.Contract.IAssetInspectorAlarmCallback SendAlarmToClient
        {
            get { return _AlarmEvents; }
            set { _AlarmEvents = value; }

        }
        /// <summary>
        /// the events execute in the Client Application in the LoginHost
        /// </summary>
        private AssetInspector.Server.Contract.IDataProviderServiceCallback _BranchEvents;
        public AssetInspector.Server.Contract.IDataProviderServiceCallback SendBranchUpdateToClient
        {
            get { return _BranchEvents; }
            set { _BranchEvents = value; }

        }
        /// <summary>
        /// the events for update the web client from call back
        /// </summary>
        private AssetInspector.Server.Contract.IAssetInspectorServiceCallback _SendUpdateToWeb;

        /// <summary>
        /// ClientType is taken as given; this class never branches on it.
        /// </summary>
        private AssetInspector.DataType.System.ClientType _Type;
        private string _ClientKey;
        private string _ClientMCode;
        private string _ClientName;
        /// <summary>
        /// Defaults to DateTime.MinValue and is not updated when IsRegistred changes, so callers
        /// set both together.
        /// </summary>
        private System.DateTime _RegistredTime;
        private bool _IsRegistred;
        /// <summary>
        /// Starts at 0 rather than null, so a new Client reports location 0 until set; null can
        /// still be assigned later.
        /// </summary>
        private int? _LocationID = 0;

        public string ClientKey
        {
            get { return _ClientKey; }
            set { _ClientKey = value; }
        }
        public string ClientMCode
        {
            get { return _ClientMCode; }
            set { _ClientMCode = value; }
        }
        public string ClientName
        {
            get { return _ClientName; }
            set { _ClientName = value; }
        }
        public string UserName { get; set; }
        public string Password { get; set; }
        public AssetInspector.DataType.System.ClientType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }
        public System.DateTime RegistredTime
        {
            get { return _RegistredTime; }
            set { _RegistredTime = value; }
        }
        public bool IsRegistred
        {
            get { return _IsRegistred; }
            set { _IsRegistred = value; }
        }
        public int? LocationID
        {
            get { return _LocationID; }
            set { _LocationID = value; }
        }


        private bool disposed = false;
        public Client() { }



        /// <summary>
        /// The disposing argument is never read, and the flag is set on every call, so repeat calls
        /// only set it again.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
            }
            disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running Dispose(false) after an explicit Dispose.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Runs only when Dispose was never called.
        /// </summary>
        ~Client()
        {
            Dispose(false);
        }
    }
}
