/*
 * View models that wrap a Task, built on NotifyPropChanged. ScheduleTaskModel turns the task's
 * schedule into a time of day fixed to 1 January 1900. If the task has no schedule yet, that time
 * comes from the default-schedule setting or the current clock, and the task's ScheduledTime is
 * set to today's date at midnight.
 */
using System;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;
using ICommand = System.Windows.Input.ICommand;
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ExtensionMethods;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    /// <summary>
    /// BaseViewModel abstract class inherited from NotifyPropChanged.
    /// </summary>
    public abstract class BaseViewModel : NotifyPropChanged
    {
        
    }

    public class BaseTaskViewModel : BaseViewModel
    {
        public BaseTaskViewModel(Task task)
        {
            BaseTask = task;
        }

        /// <summary>
        /// Set only through the constructor; the private setter keeps the wrapped task fixed for
        /// the view model's lifetime.
        /// </summary>
        public Task BaseTask
        {
            get;
            private set;
        }
    }
    public class ScheduleTaskModel : BaseTaskViewModel
    {
        public ScheduleTaskModel(Task task) : base(task)
        {            
            // With a null task, Time and StartTime keep their defaults (DateTime.MinValue and
            // zero).
            if (task == null)
                return;

            if (task.ScheduledTime.IsUndefined())
            {
                //set the current time to a date only structure
                DateTime currentTime = DateTime.Now;

                string defaultScheduleTime = SettingsHelper.GetDefaultScheduleTime();

                // Example: with no setting at 14:05:30, Time becomes 1900-01-01 14:05:30; a
                // configured value is parsed by Convert.ToDateTime and keeps whatever date part it
                // yields.
                this.Time = string.IsNullOrEmpty(defaultScheduleTime) ? new DateTime(1900, 1, 1, currentTime.Hour, currentTime.Minute, currentTime.Second) : Convert.ToDateTime(defaultScheduleTime);

                // Update the task with the current date           
                task.ScheduledTime = DateTime.Now.Date;
            }
            else
            {
                // Only the time of day of the stored schedule is kept: 08:30:00 on any date
                // becomes 1900-01-01 08:30:00.
                int hour      = task.ScheduledTime.Value.Hour;
                int minute    = task.ScheduledTime.Value.Minute;
                int second    = task.ScheduledTime.Value.Second;

                //Set the time from the DateTime structure obtained from the database and remove the date part.
                Time = new DateTime(1900, 1, 1, hour, minute, second);
                StartTime = new TimeSpan(9, 0, 0);
            }
        }

        public DateTime Time { get; set; }
        public TimeSpan StartTime { get; set; }
    }
}
