using System;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Business.Utilities
{
    /// <summary>
    /// Logging utility class
    /// </summary>
    public static class Logger
    {
        /// <summary>
        /// Logs an error
        /// </summary>
        /// <param name="ex">exception to be logged</param>
        public static void LogError(Exception ex)
        {
            Log.write(LogLevel.ERROR, ex);
        }

        /// <summary>
        /// Logs an error
        /// </summary>
        /// <param name="message">error message</param>
        public static void LogError(String message)
        {
            Log.write(LogLevel.ERROR, message);
        }
    }
}
