using System;
using System.Globalization;
using System.Linq;
using TaskScheduler;
using Xunit;
using ProgramSettings = Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO.SettingsIO;

namespace Torritix.SccmPlugin.AMTPlugin.Utils.Tests
{
    // Under Mono, Environment.OSVersion is the kernel's version (6 or later here), which takes
    // the Task Scheduler 2.0 path.
    public class SchedulerTests
    {
        private static TaskFolder PluginFolder()
        {
            return TaskSchedulerClass.Root.GetFolders(0).Cast<TaskFolder>().SingleOrDefault(f => f.Name == "Torritix-AMTPlugin");
        }

        [Fact]
        public void TheRecurringRunIsRegisteredAfterTheExecutionInterval()
        {
            TestSettings.Use("ExecutionInterval", "15");
            Assert.True(ProgramSettings.loadProgramSettings());
            DateTime before = DateTime.Now.AddMinutes(15).AddSeconds(-1);

            Scheduler.Scheduler.ScheduleRecurringTask();

            RegisteredTask task = PluginFolder().Tasks["Torritix.AMTPlugin"];
            ITimeTrigger trigger = task.Definition.Triggers.Cast<ITimeTrigger>().Single();
            DateTime start = DateTime.Parse(trigger.StartBoundary);
            Assert.InRange(start, before, DateTime.Now.AddMinutes(15));
            Assert.Null(trigger.EndBoundary);
            Assert.Null(task.Definition.Settings.DeleteExpiredTaskAfter);
            IExecAction action = task.Definition.Actions.Cast<IExecAction>().Single();
            // ExecutionPath "." is the folder of the Utils assembly
            Assert.Equal(System.IO.Path.GetDirectoryName(typeof(Scheduler.Scheduler).Assembly.Location), action.WorkingDirectory);
            Assert.Equal(System.IO.Path.Combine(action.WorkingDirectory, "Torritix.SccmPlugin.AMTPlugin.Execution.exe"), action.Path);
        }

        [Fact]
        public void TheStartTimeIsGivenInTheGregorianCalendarUnderAThaiCulture()
        {
            TestSettings.Use();
            Assert.True(ProgramSettings.loadProgramSettings());
            DateTime start = DateTime.Now.AddHours(4);
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                Assert.True(Scheduler.Scheduler.ScheduleTask(6, false, start, 1));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            ITimeTrigger trigger = PluginFolder().Tasks["Torritix.AMTPlugin." + start.Ticks].Definition.Triggers.Cast<ITimeTrigger>().Single();
            Assert.Equal(start.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture), trigger.StartBoundary);
            Assert.Equal(start.AddSeconds(60 + 15).ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture), trigger.EndBoundary);
        }

        [Fact]
        public void ATaskWithoutAStartTimeRunsNow()
        {
            string folder = TestSettings.Use("LogLevel", "Debug");
            Assert.True(ProgramSettings.loadProgramSettings());

            // the execution program is not beside the tests, so starting it fails
            Assert.False(Scheduler.Scheduler.ScheduleTask(5, false, null, 1));

            Assert.Contains("Task 5 scheduled to run now", System.IO.File.ReadAllText(System.IO.Path.Combine(folder, "AMTPlugin.log")));
        }

        [Fact]
        public void NothingIsScheduledWhenSchedulingIsDisabled()
        {
            TestSettings.Use("TaskSchedulingEnabled", "false");
            Assert.True(ProgramSettings.loadProgramSettings());
            DateTime start = DateTime.Now.AddHours(3);

            Assert.False(Scheduler.Scheduler.ScheduleTask(4, false, start, 1));

            TaskFolder folder = PluginFolder();
            Assert.True(folder == null || !folder.Tasks.ContainsKey("Torritix.AMTPlugin." + start.Ticks));
        }
    }
}
