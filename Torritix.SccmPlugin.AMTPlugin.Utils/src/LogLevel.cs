namespace Torritix.SccmPlugin.AMTPlugin.Utils
{
    public enum LogLevel
    {
        NONE = 0,
        NORMAL = 1,
        DEBUG = 2,
        // Other names that the parts of this plug-in version write with, each at the level it
        // means: errors, warnings and information at NORMAL; debug and trace output at DEBUG.
        ERROR = NORMAL,
        Error = NORMAL,
        error = NORMAL,
        EXCEPTION = NORMAL,
        CrtError = NORMAL,
        WARNING = NORMAL,
        WARN = NORMAL,
        Warn = NORMAL,
        warn = NORMAL,
        INFO = NORMAL,
        Info = NORMAL,
        Information = NORMAL,
        EXECUTION = NORMAL,
        Debug = DEBUG,
        VERBOSE = DEBUG,
        TRACE = DEBUG,
        Trace = DEBUG,
        TRACE3 = DEBUG,
        SERVICE_TRACE = DEBUG,
        FINE = DEBUG
    }
}
