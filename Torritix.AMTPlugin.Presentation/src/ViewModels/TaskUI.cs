using Torritix.AMTPlugin.Data.Tasks;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    /// <summary>
    /// Wraps a Task for display. Status text is looked up in StatusDictionary by the integer value
    /// of the task's TaskStatus.
    /// </summary>
    public class TaskUI : NotifyPropChanged
    {
        public TaskUI(Task task, Dictionary<int, string> statusDictionary)
        {
            this.Task = task;
            this.StatusDictionary = statusDictionary;
        }

        public Task Task { get; private set; }
        public Dictionary<int, string> StatusDictionary { get; private set; }

        public string ToolTip
        {
            get { return String.Format("Task ID: {0}", Task.TaskID); }
        }

        public string TaskStatus
        {
            get
            {
                if(Task.Status != Torritix.AMTPlugin.Data.Tasks.TaskStatus.Scheduled_In_Progress)
                {
                    // Throws KeyNotFoundException if StatusDictionary has no entry for this status
                    // code.
                    return StatusDictionary[(int)Task.Status];
                }
                else
                {
                    //the status of this task is 'in progress', so include client status sub-information
                    return GetRunningTaskStatus();
                }
            }
        }

        //generate a string that represents the status of the client hosts targeted by this task
        private string GetRunningTaskStatus()
        {
            //get a count of the number of clients that have been acted upon (either success or failure)
            int completedClients = (int)Task.Clients.Count(c => c.TaskResultCode != TaskResultCode.Not_Started);
            return String.Format("{0} - {1}/{2}", StatusDictionary[(int)Task.Status], (completedClients+1), Task.Clients.Count);
        }
    }
}
