using System;
using System.Collections.Generic;
using Torritix.SccmPlugin.AMTPlugin.Business.Properties;
using Torritix.SccmPlugin.AMTPlugin.Business.Utilities;
using Torritix.SccmPlugin.AMTPlugin.Data.Storage;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Business.Repository
{
    public static class TaskFacade
    {
        /// <summary>
        /// Returns the last N tasks. If using paging, increase 'recsPerPage' argument by 1.
        /// The last +1 task will indicate if there are any more that may be displayed.
        /// </summary>
        /// <param name="recsPerPage"></param>
        public static ICollection<Task> GetTasks(int recsPerPage, bool log)
        {
            ICollection<Task> ret = new List<Task>();
            IStorage storage = StorageFacade.GetStorage(log);
            storage.EnableLogging = log;

            try
            {
                ret = storage.GetTasks(null, recsPerPage, true);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }

            return ret;
        }
        /// <summary>
        /// Creates a task, or updates it if it already has an id.
        /// </summary>
        /// <param name="task"></param>
        /// <returns>returns the tasks new or existing id</returns>
        public static int CreateTask(Task task)
        {
            int ret = 0;
            IStorage storage = StorageFacade.GetStorage();
            try
            {
                if (task.RunNow)
                    task.ScheduledTime = DateTime.Now;

                if (task.TaskID == 0)
                {
                    ret = storage.CreateTask(task);

                    if (ret == 0)
                        throw new Exception(Settings.Default.Err_TaskRetZero);
                }
                else
                {
                    ret = task.TaskID;
                    bool updateStatus = storage.UpdateTask(task);
                    if (updateStatus)
                    {
                        // simple wrapper to make sure that updates don't happen too quickly
                        // which could give inconsistent results in the repository
                        storage.UpdateTaskEnd(task.TaskID);
                    }
                    else throw new Exception(string.Format("Failed updateTask for Task #{0} {2} {1}",
                                task.TaskID, task.TaskType, task.Description));
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }

            return ret;
        }

        public static ICollection<TaskResults> GetTaskResults(int taskID)
        {
            IStorage storage = StorageFacade.GetStorage();
            return storage.GetTaskResults(taskID);
        }
        
        /// <summary>
        /// Cancel task and update task list
        /// </summary>
        /// <param name="updatedTask">the updated task if successful</param>
        public static bool CancelTask(int taskID, out Task updatedTask)
        {
            Boolean ret = true;
            IStorage storage = StorageFacade.GetStorage();
            try
            {
                ret = storage.CancelTask(taskID);
                updatedTask = ret ? storage.GetTask(taskID) : null;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }

            return ret;
        }

        /// <summary>
        /// Rerun the specified task, update, and return the updated task if successful
        /// </summary>
        /// <param name="updatedTask">the updated task if successful</param>
        public static bool ReRunTask(Task task, out Task updatedTask)
        {
            bool ret = false;
            IStorage storage = StorageFacade.GetStorage();
            try
            {
                bool doPending = task.Status == TaskStatus.Aborted;
                ret = storage.RerunTask(task.TaskID, DateTime.Now, doPending);
                updatedTask = ret ? storage.GetTask(task.TaskID) : null;
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }

            return ret;
        }
        // special case of update task, shuttle this off and allow some decoupling and flexibility
        public static bool BeginOrEndUpdateTask(int taskID, bool beginUpdate)
        {
            Boolean ret = true;
            if (taskID == 0)
                return ret;

            IStorage storage = StorageFacade.GetStorage();
            try
            {
                if (beginUpdate)
                    ret = storage.UpdateTaskBegin(taskID);
                else
                    ret = storage.UpdateTaskEnd(taskID);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex);
                throw;
            }
            return ret;
        }
    }
}
