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

        // Other names that the parts of this plug-in version write with, each at the status it
        // means (a task's status is stored and shown by its number, not its name).
        Created = Pending,
        InProgress = Running,
        Completed = Completed_NoErrors,
        CompletedWithErrors = Completed_WithErrors,
        Error = Aborted,
        Cancelled = Canceled,
        Canceling = Canceled,
        // a rerun of a canceled task resets all its clients (Storage.RerunTask's rerunAll)
        Instant = Canceled,
        ScheduledForExecution = Pending,
        Executing = Running,
        Complete = Completed_NoErrors,
        Halted = Aborted,
        // the task list screen: an editable task is pending, one that can only be canceled runs
        Processing = Pending,
        Queued = Running,
        Scheduled_In_Progress = Running,
        CompletedWithSuccess = Completed_NoErrors,
        CompletedWithFailures = Completed_WithErrors,
        Failed = Aborted,
    };
}
