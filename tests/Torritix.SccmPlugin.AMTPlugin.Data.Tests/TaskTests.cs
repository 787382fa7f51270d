using System;
using System.Collections.Generic;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Xunit;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Tests
{
    /// <summary>
    /// Task rules that the screens use without a database: display names and cloning.
    /// </summary>
    public class TaskTests
    {
        [Fact]
        public void GetDescriptionGivesTheDescriptionAttributeOrElseTheName()
        {
            Assert.Equal("CD/DVD/CD-RW Drive", Task.GetDescription(BootDevice.CdDvdDrive));
            Assert.Equal("Internal HDD (IRRT)", Task.GetDescription(BootDevice.InternalHDD));
            // no [Description] on the member: its name
            Assert.Equal("OneTime", Task.GetDescription(Persistence.OneTime));
        }

        [Fact]
        public void PrepareForCloneClearsTheRunOfTheTaskAndKeepsWhatItDoes()
        {
            var task = new ManagePower
            {
                TaskID = 42,
                Description = "power off lab",
                ScheduledTime = new DateTime(2030, 1, 2, 3, 4, 5),
                RunNow = false,
                PowerCommand = PowerCommand.AMTPowerOff,
                Clients = new List<Client>()
            };
            typeof(Task).GetProperty("ExecutionTime").SetValue(task, 17);
            var changed = new List<string>();
            task.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            task.PrepareForClone();

            Assert.Equal(0, task.TaskID);
            Assert.Equal(0, task.ExecutionTime);
            Assert.Null(task.ScheduledTime);
            Assert.Contains("ScheduledTime", changed);
            Assert.Equal("power off lab", task.Description);
            Assert.Equal(PowerCommand.AMTPowerOff, task.PowerCommand);
            Assert.Equal(TaskType.ManagePower, task.TaskType);
            Assert.False(task.RunNow);
        }

        [Fact]
        public void AReportLoggedBeforeItsQueryHasFilledItShowsEmptyInfo()
        {
            string text = new Reports.Provisioning.Provisioning("10.0.0.5").ToString();

            Assert.Contains("systemInfo: ", text);
            Assert.Contains("provisioningInfo: ", text);
        }
    }
}
