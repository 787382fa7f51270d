/*
 * Saves a task through the task facade while driving the main window's status text, busy flag and
 * error dialog, and reads a task's results back. CreateOrUpdateTask picks a mode from the task ID
 * and the window's edit mode, uses that mode only to choose status messages, and reports success
 * as a bool instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Torritix.SccmPlugin.AMTPlugin.Business.Enums;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;
using Torritix.SccmPlugin.AMTPlugin.Business.Utilities;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Properties;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Common
{
    public static class TaskHelper
    {
        /// <summary>
        /// Read once, when the class is first used, so by then the application's main window must
        /// exist and be a MainWindow or the cast fails.
        /// </summary>
        private static MainWindow win = (MainWindow)Application.Current.MainWindow;

        public static bool CreateOrUpdateTask(Task task)
        {
            bool result = true;

            // A zero ID means the task has not been saved yet; for example, ID 0 with the window
            // in edit mode gives Clone, while ID 42 gives Update whatever the edit mode.
            var tm = (task.TaskID == 0) ? (win.TaskEditMode ? TaskMode.Clone : TaskMode.New) : TaskMode.Update;

            //ensure we have a name for the task
            task.ClientName = (task.Clients.Count == 1) ? task.Clients.First().NetworkAddress : Settings.Default.Msg_Multiple;

            string msg = String.Empty;
            switch (tm)
            {
                case TaskMode.New : msg = Settings.Default.Msg_CreateTask; break;
                case TaskMode.Update : msg = Settings.Default.Msg_UpdateTask; break;
                case TaskMode.Clone : msg = Settings.Default.Msg_CloneTask; break;
            }

            win.uiMainView.SetStatus(msg);
            try
            {
                App.Instance.IsWorking = true;

                // The same call handles all three modes; a returned ID of 0 counts as failure and
                // is shown to the user.
                int id = TaskFacade.CreateTask(task);
                if (id != 0)
                {
                    switch (tm)
                    {
                        case TaskMode.New: msg = Settings.Default.SuccessTask; break;
                        case TaskMode.Update: msg = Settings.Default.Success_UpdateTask; break;
                        case TaskMode.Clone: msg = Settings.Default.Success_CloneTask; break;
                    }
                    win.uiMainView.SetStatus(msg);
                    
                }
                else
                {
                    result = false;
                    win.ShowMessageBox(Settings.Default.Err_TaskFail, Settings.Default.Msg_CntAdmin);
                }

            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                win.ShowMessageBox(Settings.Default.Err_TaskFail, Settings.Default.Msg_CntAdmin);
                result = false;
            }
            finally
            {
                // Runs whether the save succeeded, failed or threw, so the busy flag is cleared in
                // every case.
                App.Instance.IsWorking = false;
            }

            return result;
        }


        public static ICollection<TaskResults> GetTaskResults(Task task)
        {
            return TaskFacade.GetTaskResults(task.TaskID);
        }
    }


}
