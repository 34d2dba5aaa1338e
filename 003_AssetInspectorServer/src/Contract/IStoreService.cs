/*
 * Defines the session-capable WCF contract through which clients report events to the server:
 * transactions, hardware power and connection state, new and closed alarms, siren activity, tag
 * reads, tracking positions and system indicators. Connection setup goes through InitWCFConn or
 * InitWCFConnBy, both returning AuthInfo. It declares no callback contract, so the server cannot
 * push calls back over it, unlike IDataProviderService.
 */
using AssetInspector.DataType.Alarm;
using AssetInspector.DataType.Employee;
using AssetInspector.DataType.System;
using System.Security.Permissions;
using System.ServiceModel;
using System.Threading.Tasks;

namespace AssetInspector.Server.Contract
{
    [ServiceContract(Namespace = "AssetInspector.Server.Contract", Name = "IStoreService", SessionMode = SessionMode.Allowed)]
    public interface IStoreService
    {
        [OperationContract]
        AuthInfo InitWCFConn(string MName, string MDesc, string MCode, ClientType Type);


        /// <summary>
        /// Same as InitWCFConn but also takes the client's IP and port, matching the extra
        /// arguments of AddSystemCore.
        /// </summary>
        [OperationContract]
        AuthInfo InitWCFConnBy(string MName, string MDesc, string MCode, ClientType Type, string IP, int Port);

        [OperationContract]
        Task<AuthInfo> AddSystemCore(string MName, string MDesc, string MCode, string ClientIP, int ClientPort);

        /// <summary>
        /// The void operations here are not marked IsOneWay, so callers still wait for the reply
        /// and receive any fault.
        /// </summary>
        [OperationContract]
        void AddTransaction(string TransDesc, string SystemIP, string AppName, int Type);

        [OperationContract]
        void UpdateHardwarePowerStatus(string HardwareIP, bool Status);

        [OperationContract]
        void UpdateHardwareConnectionState(string HardwareIP, bool Status);

        [OperationContract]
        void CloseAlarm(AlarmData ClosedAlarm);

        [OperationContract]
        void NewHardwareAlarm(HardwareAlarmData NewAlarm);

        [OperationContract]
        void NewAssetAlarm(AssetAlarmData NewAlarm);

        [OperationContract]
        void UpdateSirenLastTimeAlarm(int SirenID);

        /// <summary>
        /// The zone is nullable, so a position can be stored with a location but no zone. The
        /// employee and unknown-tag variants follow the same rule.
        /// </summary>
        [OperationContract]
        void UpdateAssetTrackingPath(int assetID, int locationID, int? zoneID);

        [OperationContract]
        void UpdateEmployeeTrackingPath(int employeeID, int locationID, int? zoneID);

        /// <summary>
        /// Unknown tags are keyed by their string TagID instead of an int record ID.
        /// </summary>
        [OperationContract]
        void UpdateUnknownTagTrackingPath(string TagID, int LocationID, int? ZoneID);

        /// <summary>
        /// TagType is a plain int, so its allowed values are set by the code on either side.
        /// </summary>
        [OperationContract]
        void NewTag(string TagID, string ReaderIP, string ReaderName, System.DateTime Time, int TagType);

        [OperationContract]
        void SystemIndicatorsChanged(CoreIndicators SystemIndecators);

        [OperationContract]
        void NewEmployeeTracking(EmployeeTrackingData NewEmployeeTracking);

        [OperationContract]
        void NewEmployeeTrackingLog(EmployeeTrackingLogData NewEmployeeTrackingLog);

        [OperationContract]
        bool IsConnected();
    }
}
