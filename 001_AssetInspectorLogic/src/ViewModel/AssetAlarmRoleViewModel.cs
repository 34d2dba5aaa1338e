/*
 * Holds one alarm-rule record for display and editing. It carries numeric tuning values, a pair of
 * properties for each alarm and siren switch, and reason, form, employee and zone fields. Each
 * boolean switch has a read-only display* string that renders it as "X" or "√", so views need no
 * formatting of their own. Signs are stored as one comma-separated string, SignsValues, and
 * SignsIDs is a list view over it that splits on read and joins on write. Reason is computed on
 * every read by looking ReasonKey up in the ResTransferReason resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel.DataAnnotations;
using System.Resources;
using AssetInspector.Resuorces.Common;
using AssetInspector.Logic.Validator;
using AssetInspector.Resuorces.Asset;
using AssetInspector.Resuorces.Monitor;
using AssetInspector.Resuorces.Lookup;
using AssetInspector.Resuorces.Settings;
namespace AssetInspector.Logic.ViewModel
{
    /// <summary>
    /// Only the display* getters, SignsIDs and Reason do any work; no setter here checks or clamps
    /// its value, so any ranges come from attribute validation or from whoever fills the object.
    /// </summary>
    public class AssetAlarmRoleViewModel
    {                                          
        /// <summary>
        /// The record key carries no Display attribute, unlike the tuning fields below.
        /// </summary>
        public int SystemAlarmRoleID { get; set; }

        /// <summary>
        /// Each Display Name is a key looked up on its ResourceType class to give a localized
        /// label. The two sensitivity values are doubles and the count and time thresholds below
        /// are ints, all stored exactly as given.
        /// </summary>
        [Display(Name = "ReadingGateSensitivety", ResourceType = typeof(ResSettings))]
        public double ReadingGateSensitivety { get; set; }

        [Display(Name = "NearstReaderChangeSensitivety", ResourceType = typeof(ResSettings))]
        public double NearstReaderChangeSensitivety { get; set; }

        [Display(Name = "NumberToBeSureForNearstReader", ResourceType = typeof(ResSettings))]
        public int NumberToBeSureForNearstReader { get; set; }

        /// <summary>
        /// The three time thresholds are plain ints; this class enforces no unit or range on them.
        /// </summary>
        [Display(Name = "TimeToLost", ResourceType = typeof(ResSettings))]
        public int TimeToLost { get; set; }

        [Display(Name = "TimeToMotion", ResourceType = typeof(ResSettings))]
        public int TimeToMotion { get; set; }

        [Display(Name = "TimeToNotDetected", ResourceType = typeof(ResSettings))]
        public int TimeToNotDetected  { get; set; }

        [Display(Name = "AlarmIFZoneChange", ResourceType = typeof(ResSettings))]
        public bool AlarmIFZoneChange { get; set; }
        /// <summary>
        /// Each display* getter maps its flag to "X" when false and "√" when true, so
        /// AlarmIFZoneChange = true gives "√". Every alarm and siren switch below repeats this
        /// pattern, and with no setter the string is never stored or bound back.
        /// </summary>
        public string displayAlarmIFZoneChange
        {
            get
            {
                if (!AlarmIFZoneChange)
                    return "X";
                else
                    return "√";
            }
        }
        [Display(Name = "AlarmIFUnAuthZonePass", ResourceType = typeof(ResSettings))]
        public bool AlarmIFUnAuthZonePass { get; set; }
        public string displayAlarmIFUnAuthZonePass
        {
            get
            {
                if (!AlarmIFUnAuthZonePass)
                    return "X";
                else
                    return "√";
            }
        }
        [Display(Name = "AlarmIFGatePass", ResourceType = typeof(ResSettings))]
        public bool AlarmIFGatePass { get; set; }
        public string displayAlarmIFGatePass
        {
            get
            {
                if (!AlarmIFGatePass)
                    return "X";
                else
                    return "√";
            }
        }
        [Display(Name = "AlarmIFRoomLocatorChange", ResourceType = typeof(ResSettings))]
        public bool AlarmIFRoomLocatorChange { get; set; }
        public string displayAlarmIFRoomLocatorChange
        {
            get
            {
                if (!AlarmIFRoomLocatorChange)
                    return "X";
                else
                    return "√";
            }
        }
        [Display(Name = "AlarmIFNearstReaderChange", ResourceType = typeof(ResSettings))]
        public bool AlarmIFNearstReaderChange { get; set; }
        public string displayAlarmIFNearstReaderChange
        {
            get
            {
                if (!AlarmIFNearstReaderChange)
                    return "X";
                else
                    return "√";
            }
        }


        /// <summary>
        /// The RepeatAlarmIF* group mirrors the five AlarmIF* switches above one for one. Each
        /// repeat flag is independent, and nothing here ties it to its base flag, so a repeat can
        /// be on while the base alarm is off.
        /// </summary>
        [Display(Name = "RepeatAlarmIFZoneChange", ResourceType = typeof(ResSettings))]
        public bool RepeatAlarmIFZoneChange { get; set; }
        public string displayRepeatAlarmIFZoneChange
        {
            get
            {
                if (!RepeatAlarmIFZoneChange)
                    return "X";
                else
                    return "√";
            }
        }
        [Display(Name = "RepeatAlarmIFUnAuthZonePass", ResourceType = typeof(ResSettings))]
        public bool RepeatAlarmIFUnAuthZonePass { get; set; }
        public string displayRepeatAlarmIFUnAuthZonePass
        {
            get
            {
                if (!RepeatAlarmIFUnAuthZonePass)
                    return "X";
                else
                    return "√";
            }
        }
        [Display(Name = "RepeatAlarmIFGatePass", ResourceType = typeof(ResSettings))]
        public bool RepeatAlarmIFGatePass { get; set; }
        public string displayRepeatAlarmIFGatePass
        {
            get
            {
                if (!RepeatAlarmIFGatePass)
                    return "X";
                else
                    return "√";
            }
        }
        [Display(Name = "RepeatAlarmIFRoomLocatorChange", ResourceType = typeof(ResSettings))]
        public bool RepeatAlarmIFRoomLocatorChange { get; set; }
        public string displayRepeatAlarmIFRoomLocatorChange
        {
            get
            {
                if (!RepeatAlarmIFRoomLocatorChange)
                    return "X";
                else
                    return "√";
            }
        }
        [Display(Name = "RepeatAlarmIFNearstReaderChange", ResourceType = typeof(ResSettings))]
        public bool RepeatAlarmIFNearstReaderChange { get; set; }
        public string displayRepeatAlarmIFNearstReaderChange
        {
            get
            {
                if (!RepeatAlarmIFNearstReaderChange)
                    return "X";
                else
                    return "√";
            }
        }


        /// <summary>
        /// The lost, uncovered, motion, tamper, not-detected and panic switches have no
        /// RepeatAlarmIF* counterparts in this class.
        /// </summary>
        [Display(Name = "AlarmIFLost", ResourceType = typeof(ResSettings))]
        public bool AlarmIFLost { get; set; }
        public string displayAlarmIFLost
        {
            get
            {
                if (!AlarmIFLost)
                    return "X";
                else
                    return "√";
            }
        }
        [Display(Name = "AlarmIFUnCovered", ResourceType = typeof(ResSettings))]
        public bool AlarmIFUnCovered { get; set; }
        public string displayAlarmIFUnCovered
        {
            get
            {
                if (!AlarmIFUnCovered)
                    return "X";
                else
                    return "√";
            }
        }
        [Display(Name = "AlarmIFMotion", ResourceType = typeof(ResSettings))]
        public bool AlarmIFMotion { get; set; }
        public string displayAlarmIFMotion
        {
            get
            {
                if (!AlarmIFMotion)
                    return "X";
                else
                    return "√";
            }
        }
        [Display(Name = "AlarmIFTamper", ResourceType = typeof(ResSettings))]
        public bool AlarmIFTamper { get; set; }
        public string displayAlarmIFTamper
        {
            get
            {
                if (!AlarmIFTamper)
                    return "X";
                else
                    return "√";
            }
        }
        [Display(Name = "AlarmIFNotDetected", ResourceType = typeof(ResSettings))]
        public bool AlarmIFNotDetected { get; set; }
        public string displayAlarmIFNotDetected
        {
            get
            {
                if (!AlarmIFNotDetected)
                    return "X";
                else
                    return "√";
            }
        }

        [Display(Name = "AlarmIFPanic", ResourceType = typeof(ResSettings))]
        public bool AlarmIFPanic { get; set; }
        public string displayAlarmIFPanic
        {
            get
            {
                if (!AlarmIFPanic)
                    return "X";
                else
                    return "√";
            }
        }


        // Siren Properties

        public bool SirenOnLost { get; set; }
        /// <summary>
        /// SirenOnLost above and the other Siren* flags carry no Display attribute, so unlike the
        /// AlarmIF* switches they get no resource label. Their display* getters follow the same
        /// "X"/"√" mapping.
        /// </summary>
        public string displaySirenOnLost
        {
            get
            {
                if (!SirenOnLost)
                    return "X";
                else
                    return "√";
            }
        }
        public bool SirenOnMotion { get; set; }
        public string displaySirenOnMotion
        {
            get
            {
                if (!SirenOnMotion)
                    return "X";
                else
                    return "√";
            }
        }
        public bool SirenOnLocationChange { get; set; }
        public string displaySirenOnLocationChange
        {
            get
            {
                if (!SirenOnLocationChange)
                    return "X";
                else
                    return "√";
            }
        }
        public bool SirenOnZoneChange { get; set; }
        public string displaySirenOnZoneChange
        {
            get
            {
                if (!SirenOnZoneChange)
                    return "X";
                else
                    return "√";
            }
        }
        public bool SirenOnTamper { get; set; }
        public string displaySirenOnTamper
        {
            get
            {
                if (!SirenOnTamper)
                    return "X";
                else
                    return "√";
            }
        }
        public bool SirenOnNotDetected { get; set; }
        public string displaySirenOnNotDetected
        {
            get
            {
                if (!SirenOnNotDetected)
                    return "X";
                else
                    return "√";
            }
        }
        public bool SirenOnUnAuthZone { get; set; }
        public string displaySirenOnUnAuthZone
        {
            get
            {
                if (!SirenOnUnAuthZone)
                    return "X";
                else
                    return "√";
            }
        }
        public bool SirenOnGate { get; set; }
        public string displaySirenOnGate
        {
            get
            {
                if (!SirenOnGate)
                    return "X";
                else
                    return "√";
            }
        }
        public bool SirenOnPanic { get; set; }
        public string displaySirenOnPanic
        {
            get
            {
                if (!SirenOnPanic)
                    return "X";
                else
                    return "√";
            }
        }
        
        /// <summary>
        /// SignsIDs is not stored itself; it is a list view over SignsValues. The
        /// EmployeeSignValidator attribute is applied to this list form, not to the raw string.
        /// </summary>
        [Display(Name = "Signs", ResourceType = typeof(ResCommon))]
        [EmployeeSignValidator()]
        public List<string> SignsIDs
        {
            // Each read splits SignsValues on commas and drops empty entries, so "3,,7," gives
            // ["3","7"]. The result is a new list every time, so editing it in place leaves
            // SignsValues unchanged; assign a list back to make a change.
            get
            {
                // A null SignsValues yields a fresh empty list rather than null, so callers can
                // enumerate the result without a null check.
                if (SignsValues == null)
                    return new List<string>();
                else
                    return SignsValues.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries).ToList();
            }
            // Writing joins the items with commas, so ["3","7"] becomes "3,7". An item that
            // contains a comma or is empty does not survive the round trip, because the getter
            // splits on commas and drops empty entries.
            set
            {
                SignsValues = string.Join(",", value);
            }
        }
        /// <summary>
        /// SignsValues is the only stored form of the signs. Setting it directly changes what
        /// SignsIDs returns on its next read.
        /// </summary>
        public string SignsValues { get; set; }

        /// <summary>
        /// ReasonID, ReasonKey and Reason share the "Reason" label key. Only ReasonKey feeds the
        /// computed Reason text; ReasonID is never consulted.
        /// </summary>
        [Display(Name = "Reason", ResourceType = typeof(ResAsset))]
        public int ReasonID { get; set; }
        [Display(Name = "Reason", ResourceType = typeof(ResAsset))]
        public string ReasonKey { get; set; }
        /// <summary>
        /// A null or empty ReasonKey returns the localized ResCommon.Error text rather than an
        /// empty string.
        /// </summary>
        [Display(Name = "Reason", ResourceType = typeof(ResAsset))]
        public string Reason
        {
            get
            {
                if (!string.IsNullOrEmpty(ReasonKey))
                {
                    // A new ResourceManager over ResTransferReason is built on each read, and
                    // GetString looks the key up for the current UI culture. A key that is not
                    // found gives null, not the error text.
                    ResourceManager Resource = new ResourceManager(typeof(ResTransferReason));
                    return Resource.GetString(ReasonKey);
                }
                else
                    return ResCommon.Error;
            }
        }

        /// <summary>
        /// FormID and FormCode both use the TransferLocationFormID label; FormTitle has no Display
        /// attribute.
        /// </summary>
        [Display(Name = "TransferLocationFormID", ResourceType = typeof(ResAsset))]
        public int FormID { get; set; }
        public string FormTitle { get; set; }
        [Display(Name = "TransferLocationFormID", ResourceType = typeof(ResAsset))]
        public string FormCode { get; set; }
        [Display(Name = "FormDate", ResourceType = typeof(ResCommon))]
        public DateTime FormDate { get; set; }

        /// <summary>
        /// The Old* fields are nullable ids plus free-text name and department strings; nothing in
        /// this class fills them or checks them against each other.
        /// </summary>
        public int? OldEmployeeID { get; set; }
        public string OldEmployeeName { get; set; }
        public string OldEmployeeDepartment { get; set; }
        public int? OldGurdianshipDepID { get; set; }
        [Display(Name = "AssetCount", ResourceType = typeof(ResAsset))]
        public int AssetCount { get; set; }

        /// <summary>
        /// ZoneID is nullable, so a rule may have no zone. ZoneID and ZoneName share the ZoneName
        /// label, and this class does not keep them in step.
        /// </summary>
        [Display(Name = "ZoneName", ResourceType = typeof(ResMonitor))]
        public int? ZoneID { get; set; }
        [Display(Name = "ZoneName", ResourceType = typeof(ResMonitor))]
        public string ZoneName { get; set; }
    }
}
