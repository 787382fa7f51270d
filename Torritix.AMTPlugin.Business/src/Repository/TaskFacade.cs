using System;
using System.Collections.Generic;
using Torritix.AMTPlugin.Business.Utilities;
using Torritix.AMTPlugin.Data.Storage;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Business.Repository
{
    public static class TaskFacade
    {
        /// <summary>
        /// Logging is switched on the storage before the query so the query itself honours the
        /// flag.
        /// </summary>
        public static ICollection<Task> GetTasks(int recsPerPage, bool log)
        {
            Log.write(LogLevel.INFO, "RPOSIT-GTS1: Entering ");
            ICollection<Task> results = new List<Task>();
            IStorage storage = StorageFacade.GetStorage(log);
            storage.EnableLogging = log;
            try
            {
                // Null filter and the true flag are passed fixed; only the page size varies per
                // caller.
                results = storage.GetTasks(null, recsPerPage, true);

            }
            catch (Exception eTaskList)
            {
                Logger.LogError(eTaskList);
                //#suppress_start Using an exception stack trace in a response
                throw eTaskList;
                //#suppress_stop Using an exception stack trace in a response
            }

            return results;
        }

        /// <summary>
        /// Creates a task and returns the task Id integer associated with the task.
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        public static Int32 CreateTask(Task task)
        {
            Log.write(LogLevel.INFO, "RPOSIT-CTS1: Entering ");
            int taskId = 0;
            IStorage storage = StorageFacade.GetStorage();
            try
            {
                //if Run Now is set, set ScheduledTime to Now
                if (task.RunNow)
                    task.ScheduledTime = DateTime.Now;

                if (task.TaskID == 0)
                {
                    //new task
                    taskId = storage.CreateTask(task);
                    // Storage signals failure with an id of zero, which is turned into an
                    // exception so callers never receive 0 for a new task.
                    if (taskId == 0)
                    {
                        throw new Exception(Torritix.AMTPlugin.Business.Properties.Settings.Default.Err_TaskRetZero);
                    }
                }
                else
                {
                    taskId = task.TaskID;
                    //rerun task
                    bool updated = storage.UpdateTask(task);
                    if (updated)
                    {
                        storage.UpdateTaskEnd(task.TaskID);
                    }
                    else
                    {
                        // Placeholders are deliberately out of order: the text becomes id,
                        // description, then type.
                        throw new Exception(string.Format("Failed updateTask for Task #{0} {2} {1}", task.TaskID, task.TaskType, task.Description));
                    }
                }
            }
            catch (Exception eCreateTask)
            {
                Logger.LogError(eCreateTask);
                //#suppress_start Using an exception stack trace in a response
                throw eCreateTask;
                //#suppress_stop Using an exception stack trace in a response
            }

            return taskId;
        }


        public static ICollection<TaskResults> GetTaskResults(int taskID)
        {
            Log.write(LogLevel.INFO, "RPOSIT-GTR1: Entering taskID:" + taskID.ToString());
            IStorage storage = StorageFacade.GetStorage();
            return storage.GetTaskResults(taskID);
        }

        /// <summary>
        /// On success the task is reloaded so the caller sees its new state; on failure updatedTask
        /// is null.
        /// </summary>
        public static Boolean CancelTask(int taskID, out Task updatedTask)
        {
            Log.write(LogLevel.INFO, "RPOSIT-CNT1: Entering taskID:" + taskID.ToString());
            bool retVal = true;
            IStorage storage = StorageFacade.GetStorage();

            try
            {
                retVal = storage.CancelTask(taskID);
                updatedTask = retVal ? storage.GetTask(taskID) : null;
            }
            catch (Exception eTaskCancel)
            {
                Logger.LogError(eTaskCancel);
                //#suppress_start Using an exception stack trace in a response
                throw eTaskCancel;
                //#suppress_stop Using an exception stack trace in a response
            }
            return retVal;
        }

        public static Boolean ReRunTask(Task task, out Task updatedTask)
        {
            // task.ToString() logs the object, not its TaskID.
            Log.write(LogLevel.INFO, "RPOSIT-RRT1: Entering taskID:" + task.ToString());
            bool retVal = false;
            IStorage storage = StorageFacade.GetStorage();

            try
            {
                //if Instant, need to change to Scheduled
                bool wasInstant = (task.Status == TaskStatus.Instant);

                retVal = storage.RerunTask(task.TaskID, DateTime.Now, wasInstant);
                updatedTask = retVal ? storage.GetTask(task.TaskID) : null;
            }
            catch (Exception eReRunTask)
            {
                Logger.LogError(eReRunTask);
                //#suppress_start Using an exception stack trace in a response
                throw eReRunTask;
                //#suppress_stop Using an exception stack trace in a response
            }

            return retVal;
        }

        public static Boolean BeginOrEndUpdateTask(int taskID, Boolean beginUpdate)
        {
            Log.write(LogLevel.INFO, "RPOSIT-BET1: Entering taskID:" + taskID.ToString());
            bool retVal = true;
            // Task id zero denotes an unsaved task, so there is nothing to lock or unlock and true
            // is returned.
            if (taskID == 0)
                return retVal;

            IStorage storage = StorageFacade.GetStorage();
            try
            {
                // True starts an edit on the task; false ends it, pairing with the end call made
                // after a rerun update.
                if (beginUpdate)
                {
                    retVal = storage.UpdateTaskBegin(taskID);
                }
                else
                {
                    retVal = storage.UpdateTaskEnd(taskID);
                }
            }
            catch (Exception eTaskBegOrEnd)
            {
                Logger.LogError(eTaskBegOrEnd);
                //#suppress_start Using an exception stack trace in a response
                throw eTaskBegOrEnd;
                //#suppress_stop Using an exception stack trace in a response
            }
            return retVal;
        }
    }
}
