namespace Torritix.AMTPlugin.Execution.Executor
{
    /// <summary>
    /// EnabledState values of AMT_RedirectionService that tell which redirection listeners are on
    /// (read by GetRedirectionSettings).
    /// </summary>
    public enum RedirectionEnabledState : uint
    {
        IderOnly = 32769,
        SolOnly = 32770,
        SolAndIDER = 32771
    }
}
