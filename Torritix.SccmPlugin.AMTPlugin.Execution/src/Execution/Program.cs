/*
 * Loads the program settings and continues only if they load; otherwise it exits silently. It logs
 * the start, re-arms the recurring schedule, then runs queued tasks while holding a named mutex,
 * so a concurrent second copy just logs and exits.
 */
using System;
using System.Threading.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;
using Torritix.SccmPlugin.AMTPlugin.Utils.Scheduler;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using System.Threading;
using Torritix.SccmPlugin.AMTPlugin.Execution.Scheduler;
using Torritix.SccmPlugin.AMTPlugin.Execution.Properties;

namespace Execution
{
    class Program
    {
        static void Main(string[] args)
        {
            if (SettingsIO.loadProgramSettings())
            {
                Log.write(LogLevel.EXECUTION, "[Starting task execution]");
                // Runs before the mutex check, so even a copy that finds another instance running
                // still re-arms the schedule.
                Scheduler.ScheduleRecurringTask();

                const string mutexName = "ExecutionMutex";
                bool mutexCreated = false;
                Mutex mutex = new Mutex(true, mutexName, out mutexCreated);
                if (mutexCreated)
                {
                    Torritix.SccmPlugin.AMTPlugin.Execution.Scheduler.TaskScheduler scheduler = new Torritix.SccmPlugin.AMTPlugin.Execution.Scheduler.TaskScheduler();
                    scheduler.StartTasks(mutex);
                    // Keeps the mutex reachable until StartTasks returns.
                    GC.KeepAlive(mutex);
                }
                else
                {
                    Log.write(LogLevel.EXECUTION, "Instance already running");
                }
                Log.write(LogLevel.EXECUTION, "[Ending task execution]");
            }
        }
    }
}
