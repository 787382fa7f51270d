using System;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Filter Types.
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// Task Type.
        /// </summary>
        TaskType = 1,

        /// <summary>
        /// Status.
        /// </summary>
        Status = 2,

        /// <summary>
        /// Client.
        /// </summary>
        Client = 3,

        /// <summary>
        /// Scheduled Time.
        /// </summary>
        ScheduledTime = 4,

        // second names used by callers
        TaskStatus = Status,
        ExecutionStartTime = ScheduledTime
    }
}
