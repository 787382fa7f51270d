/*
 * Prepares a task's schedule time for editing, with Time holding only a time of day on the fixed
 * date 1900-01-01. With no schedule yet, it uses the configured default time, or the current time
 * when none is configured, and sets the task's date to midnight today. For example, a configured
 * default of 08:30 gives a Time of 1900-01-01 08:30. A null task leaves Time at its default.
 */
using System;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.ExtensionMethods;
using Torritix.AMTPlugin.Utils.SettingsIO;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class ScheduleTaskModel : BaseTaskViewModel
    {
        public ScheduleTaskModel(Task task) : base(task)
        {
            if (task != null)
            {
                if (task.ScheduledTime.IsUndefined())
                {
                    var now = DateTime.Now;
                    string scheduleTime = SettingsHelper.GetDefaultScheduleTime();
                    this.Time = String.IsNullOrEmpty(scheduleTime) ? new DateTime(1900, 1, 1, now.Hour, now.Minute, now.Second) : new DateTime(1900, 1, 1).Add(Convert.ToDateTime(scheduleTime).TimeOfDay);
                    task.ScheduledTime = DateTime.Now.Date;
                }
                else
                {
                    // Keeps only the hour, minute and second of the existing schedule, and
                    // StartTime is set only on this path.
                    this.Time = new DateTime(1900, 1, 1, task.ScheduledTime.Value.Hour, task.ScheduledTime.Value.Minute, task.ScheduledTime.Value.Second);
                    // actual start time
                    this.StartTime = new TimeSpan(9, 00, 00);
                }
            }
        }
        public DateTime Time { get; set; }

        public TimeSpan StartTime { get; set; }
    }
}
