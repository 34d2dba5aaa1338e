/*
 * Defines the duplex WCF contract through which clients pull system, hardware, alarm, asset,
 * location and employee data from the server, together with the callback contract the server uses
 * to push changes and commands back to a connected client. Clients get an AuthInfo from
 * InitWCFConn or RegisterSystemApp. Most data operations return Tasks and take an optional
 * LastSyncDate. Large sets such as assets, locations and classifications are requested in pages
 * through PageNum and PageSize, and GetAssetCount takes the same LastSyncDate as GetAssetPartial.
 */
using AssetInspector.DataType.Alarm;
using AssetInspector.DataType.Asset;
using AssetInspector.DataType.Employee;
using AssetInspector.DataType.Hardware;
using AssetInspector.DataType.System;
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.ServiceModel;
using System.Threading.Tasks;

namespace AssetInspector.Server.Contract
{
    /// <summary>
    /// Naming IDataProviderServiceCallback as the callback contract means the host binding must
    /// support duplex communication, and SessionMode.Allowed accepts bindings with or without
    /// sessions.
    /// </summary>
    [ServiceContract(Namespace = "AssetInspector.Server.Contract", Name = "IDataProviderService", SessionMode = SessionMode.Allowed, CallbackContract = typeof(IDataProviderServiceCallback))]
    public interface IDataProviderService
    {
        [OperationContract]
        AuthInfo InitWCFConn(string MName, string MDesc, string MCode, ClientType Type);

        [OperationContract]
        void RegisterClient(string MCode);

        [OperationContract]
        bool IsConnected();

        [OperationContract]
        void Logout();

        [OperationContract]
        Task<AuthInfo> RegisterSystemApp(string MName, string MDesc, string MCode, ClientType Type);

        [OperationContract]
        Task<SystemCoreData> GetSystemCore(string MName, string MDesc, string MCode, string ClientIP, int ClientPort);

        [OperationContract]
        Task<List<SystemAppData>> GetSystemApp(DateTime? LastSyncDate);

        [OperationContract]
        Task<List<ClassificationData>> GetClassification(int PageNum, int PageSize, DateTime? LastSyncDate);

        [OperationContract]
        Task<SystemAlarmRolesData> GetDefaultRoles(DateTime? LastSyncDate);

        [OperationContract]
        Task<List<SwitchData>> GetSwitch(DateTime? LastSyncDate);

        [OperationContract]
        Task<List<SystemCoreData>> GetCore(DateTime? LastSyncDate);

        [OperationContract]
        Task<List<SirenData>> GetSiren(DateTime? LastSyncDate);

        [OperationContract]
        Task<List<ActiveReaderData>> GetActiveReader(DateTime? LastSyncDate);

        [OperationContract]
        Task<List<PassiveReaderData>> GetPassiveReader(DateTime? LastSyncDate);

        [OperationContract]
        Task<List<AssetAlarmData>> GetAssetAlarm();

        [OperationContract]
        Task<List<HardwareAlarmData>> GetHardwareAlarm();

        [OperationContract]
        Task<int> GetAssetCount(DateTime? LastSyncDate);

        [OperationContract]
        Task<List<AssetInfoData>> GetAssetPartial(int PageNum, int PageSize, DateTime? LastSyncDate);

        /// <summary>
        /// Unlike GetAssetPartial, LastSyncDate is not nullable here, so a caller must always pass
        /// a date.
        /// </summary>
        [OperationContract]
        Task<List<AssetInfoData>> GetUpdatedAsset(int PageNum, int PageSize, DateTime LastSyncDate);

        [OperationContract]
        Task<List<LocationData>> GetLocationPartial(int PageNum, int PageSize, DateTime? LastSyncDate);

        [OperationContract]
        Task<List<ZoneData>> GetZone(DateTime? LastSyncDate);

        [OperationContract]
        Task<List<SystemTagFilterData>> GetSystemTagFilter(DateTime? LastSyncDate);

        [OperationContract]
        Task<List<EmployeeData>> GetEmployeeList();

        /// <summary>
        /// Unlike the other operations, this sends data to the server, and its Task carries no
        /// result value.
        /// </summary>
        [OperationContract]
        Task SendAssetAlarms(List<AssetAlarmData> List);
    }

    /// <summary>
    /// The client implements this interface, and the server invokes it on the client's channel.
    /// </summary>
    [ServiceContract]
    public interface IDataProviderServiceCallback
    {
        /// <summary>
        /// Because the operation is one-way, the server's call returns without waiting for the
        /// client to handle it. No reply or fault comes back to the server.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void TableDataChanged(SyncBranchTable UpdatedData);

        /// <summary>
        /// Closure reason and user are plain ints, so their meaning is fixed by the calling and
        /// receiving code.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void CloseAlarm(Guid AlarmID, int LocationID, int CloseReason, int UserID);

        /// <summary>
        /// Being one-way, this cannot return indicators directly, and any result must reach the
        /// server by a separate call.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void GetSystemIndicators();

        [OperationContract(IsOneWay = true)]
        void RebootSystem();
    }
}
