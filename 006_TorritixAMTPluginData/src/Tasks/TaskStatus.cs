using System.Data.Linq;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Enumeration task status.
    /// </summary>
    public enum TaskStatus
    {
        /// <summary>
        /// Task status unknown
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Under on hold
        /// </summary>
        OnHold = 1,

        ///<summary>
        /// Under pending.
        /// </summary>
        Pending = 2,

        /// <summary>
        /// Under process 
        /// </summary>
        Running = 3,

        /// <summary>
        /// Completed without errors.
        /// </summary>
        Completed_NoErrors = 10,

        /// <summary>
        /// Completed with Errors
        /// </summary>
        Completed_WithErrors = 11,

        /// <summary>
        /// Canceled
        /// </summary>
        Canceled = 12,

        /// <summary>
        /// Completed with abort
        /// </summary>
        Aborted = 13,
    };
}
