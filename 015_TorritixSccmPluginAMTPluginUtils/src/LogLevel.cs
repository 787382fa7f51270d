namespace Torritix.SccmPlugin.AMTPlugin.Utils
{
    public enum LogLevel
    {
        NONE = 0,
        NORMAL = 1,
        DEBUG = 2
    }
}
