using System.Data.Linq;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Enumeration Task Result for Task status.
    /// </summary>
    public enum TaskResultCode
    {
        /// <summary>
        /// Task Result is NotRun
        /// </summary>
        NotRun = 0,

        /// <summary>
        /// Task Result is Successful
        /// </summary>
        Successful = 1,

        /// <summary>
        /// Task Result is Unavailable
        /// </summary>
        Unavailable = 2,

        /// <summary>
        /// Task Result is Unsupported
        /// </summary>
        Unsupported = 3,

        /// <summary>
        /// Task Result is Error
        /// </summary>
        Error = 4,

        /// <summary>
        /// Task Result is NoBIOSTrust
        /// </summary>
        NoBIOSTrust = 5,

        /// <summary>
        /// Task Result is InvalidBIOSPasswordLength
        /// </summary>
        InvalidBIOSPasswordLength = 6,

        /// <summary>
        /// Task Result is NoChange
        /// </summary>
        NoChange = 7,

        /// <summary>
        /// Task Result is Warning
        /// </summary>
        Warning = 8,

        /// <summary>
        /// Task Result is Armed
        /// </summary>
        Armed = 9,

        /// <summary>
        /// Task Result is Unarmed
        /// </summary>
        UnArmed = 10,

        /// <summary>
        /// Task Result is Unsuccessfull
        /// </summary>
        UnSuccessfulBiosPwdSet = 11,

        // Other names that the parts of this plug-in version write with, each at the result it
        // means (a result is stored and shown by its number, not its name).
        Success = Successful,
        SUCCESS = Successful,
        Pending = NotRun,
        NotStarted = NotRun,
        Not_Started = NotRun,
        // the discovery query leaves this code in place when it succeeds
        INCOMPLETE = NotRun,
        NO_CONFIGURATION_CHANGE = NoChange,
        // a setting that needs no change is no error (TaskScheduler.IsErrorLevelCode)
        NotApplicable = NoChange,
        CLIENT_UNAVAILABLE = Unavailable,
        ClientUnavailable = Unavailable,
        NOT_FOUND_ON_NETWORK = Unavailable,
        NO_HLP = Unavailable,
        NONE_ACCESSIBLE = Unavailable,
        // the discovery query cannot tell a refused sign-in from an unreachable client
        InvalidCredentials = Unavailable,
        // set with the client-unavailable text when no management client can be made
        Failure = Unavailable,
        SystemError = Error,
        INTERNAL_ERROR = Error,
        COMMAND_FAILED = Error,
        UNSUCCESSFUL = Error,
        FAILURE = Error,
        FAILED = Error,
        FAILED_OTHER = Error,
        INVALID_INPUT = Error,
        CONNECTION_FAILED = Error,
        QueryInformationFailed = Error,
        RemoteWipeError = Error,
        GENERAL_ERROR = Error,
        UNSUPPORTED = Unsupported,
        UnsupportedConfigurationValue = Unsupported,
        NOTEBOOK_ONLY_SUPPORT = Unsupported,
        MISSING_AMT_PROVISIONING = Unsupported,
        BIOS_PASSWORD_LENGTH = InvalidBIOSPasswordLength,
        BIOS_PASSWORD_REJECTED = UnSuccessfulBiosPwdSet,
        UnsuccessfulBIOSPasswordSet = UnSuccessfulBiosPwdSet,
        // the wipe simulator's states: ARMED while the wipe is pending, UNARMED once it is done
        InProgress = Armed,
        UnarmedState = UnArmed,
        Completed = UnArmed,
    }
}
