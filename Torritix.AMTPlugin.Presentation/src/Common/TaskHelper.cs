/*
 * Saves a task through TaskFacade for the main window and reports progress on the window's status
 * bar; it also fetches a task's stored results. CreateOrUpdateTask picks Create, Update or Clone
 * from the task ID and the window's TaskEditMode flag, and fills in a default client name. It then
 * shows a start message, saves, and shows either a success status or an error box.
 * App.Instance.IsWorking stays true for the whole save and is reset in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Properties;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Business.Enums;

using Task = Torritix.AMTPlugin.Data.Tasks.Task;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Business.Utilities;


namespace Torritix.AMTPlugin.Presentation.Common
{
    public static class TaskHelper
    {
        /// <summary>
        /// Returns true only when the save returns a nonzero ID and throws nothing; failures are
        /// shown to the user rather than thrown to the caller. ClientName becomes the
        /// NetworkAddress of the single client, or Msg_Multiple when there are zero or several
        /// clients. Example: TaskID 0 with TaskEditMode true selects Clone, which shows
        /// Msg_CloneTask first and Success_CloneTask after the save.
        /// </summary>
        public static bool CreateOrUpdateTask(Task task)
        {
            bool success = true;
            // determine mode for logging message text
            TaskMode operation = task.TaskID == 0 ? (win.TaskEditMode == true ? TaskMode.Clone : TaskMode.Create) : TaskMode.Update;
 
            // determine default task name
                task.ClientName  = (task.Clients.Count == 1) ? task.Clients.First().NetworkAddress : Settings.Default.Msg_Multiple;

            string logmsg = string.Empty;
            // create UI logging message
            switch (operation)
            {
                case TaskMode.Create:
                    logmsg = Settings.Default.Msg_CreateTask;
                    break;

                case TaskMode.Update:
                    logmsg = Settings.Default.Msg_UpdateTask;
                    break;

                case TaskMode.Clone:
                    logmsg = Settings.Default.Msg_CloneTask;
                    break;
            }

            win.uiMainView.SetStatus(logmsg);

            try
            {
                // flag working so success message does not get overwritten
                App.Instance.IsWorking = true;
                // attempt to save task
                int taskId = TaskFacade.CreateTask(task);

                // The same CreateTask call serves all three modes, and a returned ID of 0 counts
                // as failure.
                if (taskId != 0)
                {
                    // success message
                    switch (operation)
                    {
                        case TaskMode.Create:
                            logmsg = Settings.Default.SuccessTask;
                            break;

                        case TaskMode.Update:
                            logmsg = Settings.Default.Success_UpdateTask;
                            break;

                        case TaskMode.Clone:
                            logmsg = Settings.Default.Success_CloneTask;
                            break;
                    }
                    win.uiMainView.SetStatus(logmsg);
                }
                else
                {
                    success = false;

                    win.ShowMessageBox(Settings.Default.Err_TaskFail, Settings.Default.Msg_CntAdmin, true);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                // fail message
                win.ShowMessageBox(Settings.Default.Err_TaskFail, Settings.Default.Msg_CntAdmin, true);

                success = false;
            }
            finally
            {
                // flag working off to enable status to refresh
                App.Instance.IsWorking = false;
            }

            return success;
        }


        /// <summary>
        /// Looks up results by TaskID alone.
        /// </summary>
        public static ICollection<TaskResults> GetTaskResults(Task task)
        {
            return TaskFacade.GetTaskResults(task.TaskID);
        }

        /// <summary>
        /// Set once, when the class is initialized, from whatever Application.Current.MainWindow
        /// holds at that moment, so the main window must exist before this class is first used.
        /// </summary>
        private static MainWindow win = (MainWindow)(Application.Current.MainWindow);
    }

    /// <summary>
    /// Adds no members and differs from RoutedEventArgs only in its type.
    /// </summary>
    public class EditRoutedEventArgs : RoutedEventArgs
    {
    }

}
