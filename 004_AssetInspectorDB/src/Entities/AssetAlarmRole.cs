/*
 * Holds an asset's alarm settings: one flag per event that raises an alarm, flags for repeating
 * some of those alarms, a siren flag per event, and the numeric thresholds that go with them.
 * AssetFormAlarmRoleItem carries the same columns and adds AssetTransactionID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace AssetInspector.DB
{
    public partial class AssetAlarmRole
    {
        /// <summary>
        /// Primary key by EF's naming convention.
        /// </summary>
        public int AssetAlarmRoleID { get; set; }
        public int AddTransactionID { get; set; }
        public bool AlarmIFGatePass { get; set; }
        public bool AlarmIFLost { get; set; }
        public bool AlarmIFMotion { get; set; }
        public bool AlarmIFNearstReaderChange { get; set; }
        public bool AlarmIFNotDetected { get; set; }
        public bool AlarmIFPanic { get; set; }
        public bool AlarmIFRoomLocatorChange { get; set; }
        public bool AlarmIFTamper { get; set; }
        public bool AlarmIFUnAuthZonePass { get; set; }
        public bool AlarmIFUnCovered { get; set; }
        public bool AlarmIFZoneChange { get; set; }
        /// <summary>
        /// AssetFormID and AssetID are plain integer columns with no navigation property here, so
        /// the form or asset is reached by querying on these values.
        /// </summary>
        public int AssetFormID { get; set; }
        public int AssetID { get; set; }
        /// <summary>
        /// GeofencingZoneID is nullable, so a row may carry no zone.
        /// </summary>
        public int? GeofencingZoneID { get; set; }
        public double NearstReaderChangeSensitivety { get; set; }
        public int NumberToBeSureForNearstReader { get; set; }
        public double ReadingGateSensitivety { get; set; }
        public bool RepeatAlarmIFGatePass { get; set; }
        public bool RepeatAlarmIFNearstReaderChange { get; set; }
        public bool RepeatAlarmIFRoomLocatorChange { get; set; }
        public bool RepeatAlarmIFUnAuthZonePass { get; set; }
        public bool RepeatAlarmIFZoneChange { get; set; }
        public bool SirenOnGate { get; set; }
        public bool SirenOnLocationChange { get; set; }
        public bool SirenOnLost { get; set; }
        public bool SirenOnMotion { get; set; }
        public bool SirenOnNotDetected { get; set; }
        public bool SirenOnPanic { get; set; }
        public bool SirenOnTamper { get; set; }
        public bool SirenOnUnAuthZone { get; set; }
        public bool SirenOnZoneChange { get; set; }
        public int TimeToMotion { get; set; }
    }
}
