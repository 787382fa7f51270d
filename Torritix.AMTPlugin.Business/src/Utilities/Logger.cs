/*
 * Wraps the shared Log so callers can record either an exception, paired with an empty message, or
 * a bare message text.
 */
using System;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;


namespace Torritix.AMTPlugin.Business.Utilities
{
    public static class Logger
    {
        /// <summary>
        /// Both overloads write at ERROR level.
        /// </summary>
        public static void LogError(Exception ex)
        {
            Log.write(LogLevel.ERROR, ex, "");
        }

        public static void LogError(string message)
        {
            Log.write(LogLevel.ERROR, message);
        }
    }
}
