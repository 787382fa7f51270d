namespace Torritix.SccmPlugin.AMTPlugin.Utils
{
    public enum LogLevel
    {
        NONE = 0,
        NORMAL = 1,
        DEBUG = 2,
        // Other names that the parts of both plug-in versions write with, each at the level it
        // means: errors, warnings and information at NORMAL; debug and trace output at DEBUG.
        ERROR = NORMAL,
        Error = NORMAL,
        error = NORMAL,
        EXCEPTION = NORMAL,
        CRITICAL = NORMAL,
        CrtError = NORMAL,
        FATAL = NORMAL,
        WARNING = NORMAL,
        Warning = NORMAL,
        WARN = NORMAL,
        Warn = NORMAL,
        warn = NORMAL,
        INFO = NORMAL,
        Info = NORMAL,
        Information = NORMAL,
        EXECUTION = NORMAL,
        Debug = DEBUG,
        DEBUG2 = DEBUG,
        DEBUG_XVERBOSE = DEBUG,
        VERBOSE = DEBUG,
        Verbose = DEBUG,
        TRACE = DEBUG,
        Trace = DEBUG,
        trace = DEBUG,
        TRACE3 = DEBUG,
        TRACEVERBOSE = DEBUG,
        SERVICE_TRACE = DEBUG,
        FINE = DEBUG,
        ENTERING = DEBUG,
        FuncTrace2 = DEBUG,
        DETAILS = DEBUG
    }
}
