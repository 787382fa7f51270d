namespace Torritix.AMTPlugin.Utils
{
    public enum DataSourceType
    {
        None,
        SqlServer,
        SqlCE
    }

    public enum LogLevel
    {
        NONE,
        NORMAL,
        DEBUG
    }

    public enum PluginModeSelectionType
    {
        None,
        Basic,
        Advanced
    }

    /// <summary>
    /// AT and SchTasks name the command-line schedulers; the Task Scheduler COM API used by
    /// Scheduler has no entry here.
    /// </summary>
    public enum SchedulerPreference
    {
        None,
        AT,
        SchTasks
    }

    public enum DataStorage
    {
        /// <summary>
        /// Explicit values keep stored settings stable if members are reordered.
        /// </summary>
        Database = 1,
        File = 2
    }
}
