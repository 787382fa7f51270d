namespace Torritix.AMTPlugin.Execution.Executor
{
    /// <summary>
    /// Codes returned by PowerStateChange for the Win32_OperatingSystem Shutdown and Reboot methods:
    /// 1 when the call could not be made (the OS is unresponsive), 2 for an unknown failure.
    /// </summary>
    public enum WMI_Win32_OperatingSystemShutdownReturnCode : uint
    {
        AccessDenied = 1,
        UnknownFailure = 2
    }
}
