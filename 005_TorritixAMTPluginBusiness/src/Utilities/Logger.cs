using System;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;


namespace Torritix.AMTPlugin.Business.Utilities
{
    public static class Logger
    {
        /// <summary>
        /// Both overloads write at INFO level despite the method name, so error entries are
        /// filtered like informational ones.
        /// </summary>
        public static void LogError(Exception ex)
        {
            Log.write(LogLevel.INFO, ex, "");
        }

        public static void LogError(string message)
        {
            Log.write(LogLevel.INFO, message);
        }
    }
}
