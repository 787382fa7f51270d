namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Results of a task.
    /// </summary>
    public enum TaskResultCode
    {
        /// <summary>
        /// Task hasn't been run yet.
        /// </summary>
        NotRun = 0,

        /// <summary>
        /// Task succeeded.
        /// </summary>
        Successful = 1,

        /// <summary>
        /// Task not available for this system, and continue on error is true.
        /// </summary>
        Unavailable = 2,

        /// <summary>
        /// Task not supported on this system, and continue on error is true.
        /// </summary>
        Unsupported = 3,

        /// <summary>
        /// Task encountered an error.
        /// </summary>
        Error = 4,

        /// <summary>
        /// No trust with BIOS.
        /// </summary>
        NoBIOSTrust = 5,

        /// <summary>
        /// The BIOS password length was not within 4-32 characters.
        /// </summary>
        InvalidBIOSPasswordLength = 6,

        /// <summary>
        /// No change was made.
        /// </summary>
        NoChange = 7,
        
        Warning = 8,

        // second names used by callers, each with the value of the result it means
        None = NotRun,
        SUCCESS = Successful,
        Success = Successful,
        UNAVAILABLE = Unavailable,
        CLIENT_UNAVAILABLE = Unavailable,
        CONNECTION_ERROR = Unavailable,
        LOST_CONNECTION = Unavailable,
        NOT_SUPPORTED = Unsupported,
        COMMAND_FUNCTION_NOT_SUPPORTED = Unsupported,
        NOT_APPLICABLE = Unsupported,
        ERROR = Error,
        FAILED = Error,
        Fail = Error,
        Failed = Error,
        Fatal = Error,
        UNKNOWN_FAILURE = Error,
        REPORT_ERROR = Error,
        NO_BIOS_TRUST = NoBIOSTrust,
        NoTrust = NoBIOSTrust,
        COMMAND_NOT_EXECUTED = NoBIOSTrust,
        INVALID_PASSWORD_LENGTH = InvalidBIOSPasswordLength,
        NO_CONFIGURATION = NoChange,
        NO_CONFIGURATION_CHANGE = NoChange,
        POWER_UP_BUT_WATCHDOG_EXPIRED = Warning,
        POWER_DOWN_BUT_ASSET_TRACK_NOT_RUNNING = Warning
    }
}
