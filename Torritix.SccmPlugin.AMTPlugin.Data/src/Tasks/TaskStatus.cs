namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Task Status for the task taskController, ACM, and Client.
    /// </summary>
    public enum TaskStatus
    {
        /// <summary>
        /// Status is unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Task is on hold.
        /// </summary>
        OnHold = 1, 

        /// <summary>
        /// Task is pending.
        /// </summary>
        Pending = 2,

        /// <summary>
        /// Task is running.
        /// </summary>
        Running = 3,

        /// <summary>
        /// Task completed.
        /// </summary>
        Completed_NoErrors = 10,

        /// <summary>
        /// Task completed with errors.
        /// </summary>
        Completed_WithErrors = 11,

        /// <summary>
        /// Task was canceled, and was no longer running.
        /// </summary>
        Canceled = 12,

        /// <summary>
        /// Task was aborted, and no longer running.
        /// </summary>
        Aborted = 13,

        // second names used by callers, each with the value of the status it means
        Queued = Running,
        PostrunSuccessful = Completed_NoErrors,
        PostrunPartlySuccessful = Completed_WithErrors,
        PostrunCmdShellFailure = Canceled,
        PostrunFailure = Aborted,
        PENDING = Pending,
        Scheduling = Pending,
        PROCESSING = Running,
        COMPLETED_SUCCESSFULLY = Completed_NoErrors,
        Succeeded = Completed_NoErrors,
        COMPLETED_WITH_ERRORS = Completed_WithErrors,
        SucceededWithErrors = Completed_WithErrors,
        CANCELED = Canceled,
        FAILED = Aborted,
        // the screens' (014) names of the two ends other than completion
        NoRange = Aborted,
        InvalidRetrieveLocation = Canceled
    }
}
