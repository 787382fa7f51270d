namespace Torritix.SccmPlugin.AMTPlugin.Data.Tasks
{
    /// <summary>
    /// Intel(R) AMT power commands
    /// </summary>
    public enum PowerCommand
    {
        Undefined = 0,

        AMTPowerOn = 1, // Power on

        AMTPowerOff = 2, // System AC is off

        GracefulShutdown = 3, // Soft Off

        GracefulRestart = 4, // Graceful reset to the operating system

        // second names used by callers
        PowerOn = AMTPowerOn,
        PowerOff = AMTPowerOff,
        GracefulReboot = GracefulRestart
    }
}
