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
        DEBUG,
        // Other names that the parts of this plug-in version write with, each at the level it
        // means: errors, warnings and information at NORMAL; debug and trace output at DEBUG.
        ERROR = NORMAL,
        Error = NORMAL,
        error = NORMAL,
        CRITICAL = NORMAL,
        FATAL = NORMAL,
        WARNING = NORMAL,
        Warning = NORMAL,
        WARN = NORMAL,
        INFO = NORMAL,
        Info = NORMAL,
        Information = NORMAL,
        Debug = DEBUG,
        DEBUG2 = DEBUG,
        DEBUG_XVERBOSE = DEBUG,
        VERBOSE = DEBUG,
        Verbose = DEBUG,
        TRACE = DEBUG,
        Trace = DEBUG,
        trace = DEBUG,
        TRACEVERBOSE = DEBUG,
        SERVICE_TRACE = DEBUG,
        ENTERING = DEBUG,
        FuncTrace2 = DEBUG,
        DETAILS = DEBUG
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
