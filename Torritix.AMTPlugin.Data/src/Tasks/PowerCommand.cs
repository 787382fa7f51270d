namespace Torritix.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Enumeration class to get the type of power commands for ManagerPower Task.
    /// </summary>
    public enum PowerCommand
    {
        /// <summary>
        /// Undefined
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Intel Normal Power Up
        /// </summary>
        AMTPowerOn = 1,

        /// <summary>
        /// Intel Normal Power down
        /// </summary>
        AMTPowerOff = 2,

        /// <summary>
        /// Intel Orderly Power down
        /// </summary>
        GracefulShutdown = 3,

        /// <summary>
        /// Intel Orderly Reboot
        /// </summary>
        GracefulRestart = 4,

        // Other names that the task executor writes with (a command is stored and shown by its
        // number)
        AMTPowerUp = AMTPowerOn,
        AMTPowerDown = AMTPowerOff,
        GracefulReboot = GracefulRestart,
    };
}
