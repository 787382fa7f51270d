namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// The types of Task filters
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// Values start at 1, so a default (0) FilterType matches no member.
        /// </summary>
        TaskType = 1,

        Status,

        Client,

        ScheduledTime,

        // Other names that the task scheduler filters with
        TaskStatus = Status,
        TaskExecutionTime = ScheduledTime
    }
}
