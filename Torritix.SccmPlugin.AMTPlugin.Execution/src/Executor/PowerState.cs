/*
 * Power states keyed by integer value; 1 is unused, and Unknown is 0, which is also the value of
 * an uninitialized PowerState.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Execution.Executor
{
    public enum PowerState : int
    {
        Unknown = 0,
        PowerOn = 2,
        SleepLight = 3,
        SleepDeep = 4,
        PowerCycleSoft = 5,
        PowerOffHard = 6,
        Hibernate = 7,
        PowerOffSoft = 8,
        PowerCycleHard = 9,
        MasterBusReset = 10,
        DiagnosticInterrupt = 11,
        PowerOffSoftGraceful = 12,
        PowerOffHardGraceful = 13,
        MasterBusResetGraceful = 14,
        PowerCycleSoftGraceful = 15,
        PowerCycleHardGraceful = 16
    }
}
