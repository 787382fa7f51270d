using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using TaskScheduler;
using Xunit;
using ProgramSettings = Torritix.AMTPlugin.Utils.SettingsIO.SettingsIO;

namespace Torritix.AMTPlugin.Utils.Tests
{
    public class SchedulerTests
    {
        [Fact]
        public void RunNowStartsTheExecutionProgramFromTheExecutionPath()
        {
            string programFolder = TestSettings.NewFolder();
            string started = TestSettings.WriteExecutionProgram(programFolder, "Torritix.AMTPlugin.Execution.exe");
            TestSettings.Use("ExecutionPath", programFolder);
            Assert.True(ProgramSettings.loadProgramSettings());

            Assert.True(Scheduler.Scheduler.ScheduleTask(1, true, null, 2));

            for (int i = 0; i < 100 && !File.Exists(started); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(File.Exists(started));
        }

        // Under Mono, Environment.OSVersion is the kernel's version (6 or later here), which takes
        // the Task Scheduler 2.0 path for a start time more than 90 seconds ahead.
        [Fact]
        public void ALaterTaskIsRegisteredWithTheTaskSchedulerToRunTheExecutionProgram()
        {
            string programFolder = TestSettings.NewFolder();
            TestSettings.Use("ExecutionPath", programFolder);
            Assert.True(ProgramSettings.loadProgramSettings());
            DateTime start = DateTime.Now.AddHours(2);

            Assert.True(Scheduler.Scheduler.ScheduleTask(7, false, start, 3));

            TaskFolder folder = TaskSchedulerClass.Root.GetFolders(0).Cast<TaskFolder>().Single(f => f.Name == "Torritix-AMTPlugin");
            RegisteredTask task = folder.Tasks["Torritix.AMTPlugin." + start.Ticks];
            Assert.Equal(_TASK_LOGON_TYPE.TASK_LOGON_INTERACTIVE_TOKEN, task.LogonType);
            ITimeTrigger trigger = task.Definition.Triggers.Cast<ITimeTrigger>().Single();
            Assert.Equal(start.ToString("yyyy-MM-dd'T'HH:mm:ss"), trigger.StartBoundary);
            // removed once it has run: one minute, and 15 seconds a client
            Assert.Equal(start.AddSeconds(60 + 3 * 15).ToString("yyyy-MM-dd'T'HH:mm:ss"), trigger.EndBoundary);
            Assert.Equal("PT1M", task.Definition.Settings.DeleteExpiredTaskAfter);
            IExecAction action = task.Definition.Actions.Cast<IExecAction>().Single();
            Assert.Equal(System.IO.Path.Combine(programFolder, "Torritix.AMTPlugin.Execution.exe"), action.Path);
            Assert.Equal(programFolder, action.WorkingDirectory);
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

            TaskFolder folder = TaskSchedulerClass.Root.GetFolders(0).Cast<TaskFolder>().Single(f => f.Name == "Torritix-AMTPlugin");
            ITimeTrigger trigger = folder.Tasks["Torritix.AMTPlugin." + start.Ticks].Definition.Triggers.Cast<ITimeTrigger>().Single();
            Assert.Equal(start.ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture), trigger.StartBoundary);
            Assert.Equal(start.AddSeconds(60 + 15).ToString("yyyy-MM-dd'T'HH:mm:ss", CultureInfo.InvariantCulture), trigger.EndBoundary);
        }
    }
}
