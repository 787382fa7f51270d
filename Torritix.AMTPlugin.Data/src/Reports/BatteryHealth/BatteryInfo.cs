/*
 * Holds one battery's identity, capacities and status codes as a hardware-inventory record, and
 * renders them as a single log string. Each status field is a nested enum with explicit numeric
 * values, so a raw integer can be cast straight to it, and ToString then prints the member name.
 * Apart from its properties and ToString the class has no behavior, and it inherits the
 * LastUpdated timestamp from HwInfo.
 */
using Torritix.AMTPlugin.Data.Reports.HardwareInventory;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Reports.BatteryHealth
{
    public class BatteryInfo : HwInfo
    {
        public string DeviceID { get; set; }

        public string ElementName { get; set; }

        public Chemistry chemistry { get; set; }

        /// <summary>
        /// DesignCapacity and FullChargeCapacity are plain ints, and no unit or range check is
        /// applied to them here.
        /// </summary>
        public int DesignCapacity { get; set; }

        public int FullChargeCapacity { get; set; }

        public OperationalStatus OpStatus { get; set; }

        public HealthState healthState { get; set; }

        public EnabledState enabledState { get; set; }

        public RequestedState requestedState { get; set; }

        public BatteryStatus batteryStatus { get; set; }

        public ChargingStatus chargingStatus { get; set; }

        /// <summary>
        /// ChargeRemaining is stored exactly as given, with no clamp to any range.
        /// </summary>
        public int ChargeRemaining { get; set; }

        /// <summary>
        /// Values run without gaps from 0 to 18, so any integer in that range casts to a named
        /// member.
        /// </summary>
        public enum OperationalStatus
        {
            Unknown = 0,
            Other = 1,
            OK = 2,
            Degraded = 3,
            Stressed = 4,
            PredictiveFailure = 5,
            Error = 6,
            NonRecoverableError = 7,
            Starting = 8,
            Stopping = 9,
            Stopped = 10,
            InService = 11,
            NoContact = 12,
            LostCommunication = 13,
            Aborted = 14,
            Dormant = 15,
            SupportingEntityInError = 16,
            Completed = 17,
            PowerMode = 18
        }

        /// <summary>
        /// Chemistry has no member for 0, and neither does BatteryStatus. A chemistry or
        /// batteryStatus field that was never set therefore holds an unnamed value, which ToString
        /// prints as 0.
        /// </summary>
        public enum Chemistry
        {
            Other = 1,
            Unknown = 2,
            LeadAcid = 3,
            NickelCadmium = 4,
            NickelMetalHydride = 5,
            LithiumIon = 6,
            ZincAir = 7,
            LithiumPolymer = 8
        }

        /// <summary>
        /// HealthState steps by 5. An integer between the steps, such as 7, still casts without
        /// error to an unnamed value and prints as 7.
        /// </summary>
        public enum HealthState
        {
            Unknown = 0,
            OK = 5,
            DegradedWarning = 10,
            MinorFailure = 15,
            MajorFailure = 20,
            CriticalFailure = 25,
            NonRecoverableError = 30
        }

        public enum RequestedState
        {
            Unknown = 0,
            Enabled = 2,
            Disabled = 3,
            ShutDown = 4,
            NoChange = 5,
            Offline = 6,
            Test = 7,
            Deferred = 8,
            Quiesce = 9,
            Reboot = 10,
            Reset = 11,
            NotApplicable = 12
        }

        public enum BatteryStatus
        {
            Other = 1,
            Unknown = 2,
            FullyCharged = 3,
            Low = 4,
            Critical = 5,
            Charging = 6,
            ChargingAndHigh = 7,
            ChargingAndLow = 8,
            ChargingAndCritical = 9,
            Undefined = 10,
            PartiallyCharged = 11
        }

        public enum ChargingStatus
        {
            Unknown = 0,
            Charging = 2,
            Discharging = 3,
            Idle = 4
        }

        public enum EnabledState
        {
            Unknown = 0,
            Other = 1,
            Enabled = 2,
            Disabled = 3,
            ShuttingDown = 4,
            NotApplicable = 5,
            EnabledButOffline = 6,
            InTest = 7,
            Deferred = 8,
            Quiesce = 9,
            Starting = 10
        }

        /// <summary>
        /// Writes the same lastUpdated prefix that HwInfo.ToString produces instead of calling it,
        /// then appends every field and closes with Log.CLASS_END. A null DeviceID or ElementName
        /// prints as empty.
        /// </summary>
        public override string ToString()
        {
            return Log.CLASS_BEGIN + "lastUpdated: " + this.LastUpdated + Log.STR_DELIM +
                "deviceID: " + this.DeviceID + Log.STR_DELIM +
                "elementName: " + this.ElementName + Log.STR_DELIM +
                "chemistry: " + this.chemistry + Log.STR_DELIM +
                "designCapacity: " + this.DesignCapacity + Log.STR_DELIM +
                "fullChargeCapacity: " + this.FullChargeCapacity + Log.STR_DELIM +
                "opStatus: " + this.OpStatus + Log.STR_DELIM +
                "healthState: " + this.healthState + Log.STR_DELIM +
                "enabledState: " + this.enabledState + Log.STR_DELIM +
                "requestedState: " + this.requestedState + Log.STR_DELIM +
                "batteryStatus: " + this.batteryStatus + Log.STR_DELIM +
                "chargingStatus: " + this.chargingStatus + Log.STR_DELIM +
                "chargeRemaining: " + this.ChargeRemaining + Log.CLASS_END;
        }
    }
}
