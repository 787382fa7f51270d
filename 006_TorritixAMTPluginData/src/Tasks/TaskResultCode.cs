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
    }
}
