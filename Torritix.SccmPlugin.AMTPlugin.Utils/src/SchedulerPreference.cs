/*
 * Scheduler choice: none, AT or SchTasks, with None as zero.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Utils
{
    public enum SchedulerPreference
    {
        None = 0,
        AT = 1,
        SchTasks = 2,
    }
}
