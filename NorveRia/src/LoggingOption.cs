/*
 * Selects whether a log message is also shown on the console.
 */
namespace NorveRia
{
    /// <summary>
    /// Options that control where a log message is shown
    /// </summary>
    public enum LoggingOption
    {
        None = 0,
        ShowOnConsole = 1,
    }
}
