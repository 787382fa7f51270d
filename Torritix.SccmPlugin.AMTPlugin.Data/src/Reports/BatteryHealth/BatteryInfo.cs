/*
 * Holds one battery's report values as settable properties and nested enums, and renders them as
 * one log line through ToString. LastUpdated is not declared here and comes from HwInfo. The enum
 * members carry fixed numeric values, so any code that fills the enum properties from integers
 * depends on those numbers matching this list, and inserting or reordering a member shifts every
 * later value.
 */
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.HardwareInventory;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Reports.BatteryHealth
{
    /// <summary>
    /// POCO class for Battery Report
    /// </summary>
    /// 
    public class BatteryInfo : HwInfo
    {
        // Battery device ID 
        public string DeviceID { get; set; }
        public string ElementName { get; set; }
        /// <summary>
        /// An enum property starts at 0, and Chemistry has no member 0 because its list starts at
        /// Other = 1, so an unfilled instance prints "chemistry: 0" rather than a name.
        /// </summary>
        public Chemistry chemistry { get; set; }
        // design capacity
        public int DesignCapacity { get; set; }
        // full charge capacity
        public int FullChargeCapacity { get; set; }
        public OperationalStatus OpStatus { get; set; }
        public HealthState healthState { get; set; }
        public EnabledState enabledState { get; set; }
        public RequestedState requestedState { get; set; }
        /// <summary>
        /// As with chemistry, a batteryStatus left unset holds 0, which BatteryStatus does not
        /// name, so it prints as 0.
        /// </summary>
        public BatteryStatus batteryStatus { get; set; }
        public ChargingStatus chargingStatus { get; set; }
        // Remaining charge
        public int ChargeRemaining { get; set; }
        public override string ToString()
        {
            // Builds the whole line itself, from Log.CLASS_BEGIN to Log.CLASS_END, instead of
            // extending base.ToString(). Enum values print by member name, or as their plain
            // number when no member matches.
            return Log.CLASS_BEGIN +
                    "lastUpdated: " + LastUpdated +
                    Log.STR_DELIM +
                    "deviceID: " + DeviceID +
                    Log.STR_DELIM +
                    "elementName: " + ElementName +
                    Log.STR_DELIM +
                    "chemistry: " + chemistry +
                    Log.STR_DELIM +
                    "designCapacity: " + DesignCapacity +
                    Log.STR_DELIM +
                    "fullChargeCapacity: " + FullChargeCapacity +
                    Log.STR_DELIM +
                    "opStatus: " + OpStatus +
                    Log.STR_DELIM +
                    "healthState: " + healthState +
                    Log.STR_DELIM +
                    "enabledState: " + enabledState +
                    Log.STR_DELIM +
                    "requestedState: " + requestedState +
                    Log.STR_DELIM +
                    "batteryStatus: " + batteryStatus +
                    Log.STR_DELIM +
                    "chargingStatus: " + chargingStatus +
                    Log.STR_DELIM +
                    "chargeRemaining: " + ChargeRemaining +
                    Log.CLASS_END;
        }
        /// <summary>
        /// Enum with list of Chemistry
        /// </summary>
        public enum Chemistry
        {
            /// <summary>
            /// The members after Other count up from 1, so LithiumIon is 6 and LithiumPolymer is 8.
            /// </summary>
            Other = 1,
            Unknown,
            LeadAcid,
            NickelCadmium,
            NickelMetalHydride,
            LithiumIon,
            ZincAir,
            LithiumPolymer
        }

        /// <summary>
        /// Enum with list of Operational Status
        /// </summary>
        public enum OperationalStatus
        {
            /// <summary>
            /// Numbering starts at 0, so OK is 2, Error is 6 and PowerMode is 18.
            /// </summary>
            Unknown,
            Other,
            OK,
            Degraded,
            Stressed,
            PredictiveFailure,
            Error,
            NonRecoverableError,
            Starting,
            Stopping,
            Stopped,
            InService,
            NoContact,
            LostCommunication,
            Aborted,
            Dormant,
            SupportingEntityInError,
            Completed,
            PowerMode
        }

        /// <summary>
        /// Enum with list of Health State
        /// </summary>
        public enum HealthState
        {
            /// <summary>
            /// Values go in steps of 5 rather than 1, so a number such as 7 matches no member and
            /// prints as 7.
            /// </summary>
            Unknown = 0,
            OK = 5,
            DegradedWarning = 10,
            MinorFailure = 15,
            MajorFailure = 20,
            CriticalFailure = 25,
            NonRecoverableError = 30
        }

        /// <summary>
        /// Enum with list of Enabled State
        /// </summary>
        public enum EnabledState
        {
            /// <summary>
            /// Counts from Unknown = 0, so Enabled is 2, Disabled is 3 and Starting is 10.
            /// </summary>
            Unknown,
            Other,
            Enabled,
            Disabled,
            ShuttingDown,
            NotApplicable,
            EnabledButOffline,
            InTest,
            Deferred,
            Quiesce,
            Starting
        }

        /// <summary>
        /// Enum with list of Requested State
        /// </summary>
        public enum RequestedState
        {
            Unknown,
            /// <summary>
            /// Enabled is pinned to 2, which leaves 1 without a name; the rest follow on, so
            /// NoChange is 5 and NotApplicable is 12.
            /// </summary>
            Enabled = 2,
            Disabled,
            ShutDown,
            NoChange,
            Offline,
            Test,
            Deferred,
            Quiesce,
            Reboot,
            Reset,
            NotApplicable
        }

        /// <summary>
        /// Enum with list of Battery Status
        /// </summary>
        public enum BatteryStatus
        {
            /// <summary>
            /// Runs from Other = 1 to PartiallyCharged = 11, with no member for 0.
            /// </summary>
            Other = 1,
            Unknown,
            FullyCharged,
            Low,
            Critical,
            Charging,
            ChargingAndHigh,
            ChargingAndLow,
            ChargingAndCritical,
            Undefined,
            PartiallyCharged
        }

        /// <summary>
        /// Enum with list of Charging Status
        /// </summary>
        public enum ChargingStatus
        {
            Unknown = 0,
            /// <summary>
            /// Charging is pinned to 2, so Discharging is 3, Idle is 4, and 1 has no name.
            /// </summary>
            Charging = 2,
            Discharging,
            Idle
        }
    }
}
