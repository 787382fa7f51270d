/*
 * Points the DataDirectory domain setting at a subfolder of common application data, loads program
 * settings, and runs the task scheduler only if this process creates the named mutex. If settings
 * fail to load, it exits without logging anything.
 */
using System;
using System.Linq;
using System.Threading;
using System.IO;
using Torritix.AMTPlugin.Execution.Scheduler;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.SettingsIO;
using Torritix.AMTPlugin.Utils.Scheduler;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Execution.Properties;

namespace Execution
{
    class Program
    {
        static void Main(string[] args)
        {
            String dataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Settings.Default.AppDataSubDir);
            AppDomain.CurrentDomain.SetData("DataDirectory", dataDirectory);

            if (SettingsIO.loadProgramSettings())
            {
                Log.write(LogLevel.INFO, "EXECUT-MAN1: [Starting task execution]");
                // re-arms the next run, as each run of the execution program does
                Scheduler.ScheduleRecurringTask();

                string uniqueName = "ExecutionMutex";
                bool createdNew = true;
                bool alreadyCreated = false;
                // The out value reports whether this call created the mutex and so owns it. True
                // starts the scheduler, which receives the mutex, while false means another run
                // holds it.
                Mutex m = new Mutex(createdNew, uniqueName, out alreadyCreated);

                if (alreadyCreated)
                {
                    Torritix.AMTPlugin.Execution.Scheduler.TaskScheduler scheduler = new Torritix.AMTPlugin.Execution.Scheduler.TaskScheduler();
                    scheduler.StartTasks(m);

                    // This statement prevents the garbage collector from throwing away the Mutex object before exiting the thread that created it.
                    GC.KeepAlive(m);
                }
                else
                {
                    Log.write(LogLevel.INFO, "EXECUT-MAN2: Instance already running");
                }
                
                Log.write(LogLevel.INFO, "EXECUT-MAN3: [Ending task execution]");                
            }
        }
    }
}
