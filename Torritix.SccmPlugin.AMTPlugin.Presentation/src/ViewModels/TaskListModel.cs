/*
 * Turns Task objects into bindable TaskUI rows, using id-to-text maps loaded from three XML config
 * files. Update rebuilds the rows only when IsTaskListChanged finds a difference. Replacing Tasks
 * clears the cached TaskID lookup, so TasksDictionary is rebuilt from the new rows on its next
 * read. Each TaskUI shares the status map and formats its status text, adding a progress count
 * while the task is running.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class TaskListModel : NotifyPropChanged
    {
        private ObservableCollection<TaskUI> _tasks;
        /// <summary>
        /// Lazy TaskID lookup over _tasks; null means stale, and it is rebuilt by the
        /// TasksDictionary getter.
        /// </summary>
        private Dictionary<int, TaskUI> _tasksDictionary;

        public TaskListModel(ICollection<Task> tasks)
        {
            XDocument statusConfig = ContentHelper.ReadXmlConfig("TaskStatus.xml", ContentHelper.XmlFileLocation.Default);
            XDocument typeConfig = ContentHelper.ReadXmlConfig("TaskType.xml", ContentHelper.XmlFileLocation.Default);
            XDocument categoryConfig = ContentHelper.ReadXmlConfig("TaskCategory.xml", ContentHelper.XmlFileLocation.Default);
            StatusDictionary = ContentHelper.XMLConfigFileToDictionary(statusConfig);
            TaskTypeDictionary = ContentHelper.XMLConfigFileToDictionary(typeConfig);
            TaskCategoryDictionary = ContentHelper.XMLConfigFileToDictionary(categoryConfig);
            // Each row receives only the status map; the type and category maps are just exposed
            // as properties here.
            Tasks = new ObservableCollection<TaskUI>(tasks.ToList().ConvertAll(t => new TaskUI(t, StatusDictionary)));
        }

        public bool Update(ICollection<Task> tasks)
        {
            // Returns whether the rows were replaced, so the caller can tell if anything changed.
            bool changed = IsTaskListChanged(tasks);
            if (changed)
            {
                Tasks = new ObservableCollection<TaskUI>(tasks.ToList().ConvertAll(t => new TaskUI(t, StatusDictionary)));
            }
            return changed;
        }

        public Dictionary<int, string> StatusDictionary { get; private set; }

        public Dictionary<int, string> TaskTypeDictionary { get; private set; }

        public Dictionary<int, string> TaskCategoryDictionary { get; private set; }

        public ObservableCollection<TaskUI> Tasks
        {
            get { return _tasks; }
            set
            {
                _tasks = value;
                // Clearing the cache keeps TasksDictionary in step with the new collection;
                // otherwise lookups would still return the old rows.
                _tasksDictionary = null;
                OnPropertyChanged("Tasks");
            }
        }

        public Dictionary<int, TaskUI> TasksDictionary
        {
            get
            {
                if (_tasksDictionary == null)
                {
                    // ToDictionary throws on duplicate keys, so TaskIDs must be unique within
                    // Tasks.
                    _tasksDictionary = Tasks.ToDictionary(t => t.Task.TaskID);
                }
                return _tasksDictionary;
            }
        }

        private bool IsTaskListChanged(ICollection<Task> tasks)
        {
            // A different count is a change at once, without comparing any items.
            if (Tasks.Count != tasks.Count)
            {
                return true;
            }

            // The incoming tasks must also have unique TaskIDs, or this ToDictionary throws.
            Dictionary<int, Task> newTasks = tasks.ToDictionary(t => t.TaskID);
            foreach (KeyValuePair<int, Task> pair in newTasks)
            {
                TaskUI existing;
                // Equal counts but an unknown ID still counts as a change; for example, IDs {1,2}
                // replaced by {1,3}.
                if (!TasksDictionary.TryGetValue(pair.Key, out existing))
                {
                    return true;
                }
                // A current row that is still Running always counts as a change, so running tasks
                // are rebuilt on every Update and their progress text refreshed. Other rows count
                // only when ExecutionTime or Status differs.
                if (existing.Task.Status == TaskStatus.Running
                    || existing.Task.ExecutionTime != pair.Value.ExecutionTime
                    || existing.Task.Status != pair.Value.Status)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public class TaskUI : NotifyPropChanged
    {
        public TaskUI(Task task, Dictionary<int, string> statusDictionary)
        {
            Task = task;
            StatusDictionary = statusDictionary;
        }

        public Task Task { get; private set; }

        public Dictionary<int, string> StatusDictionary { get; private set; }

        public string ToolTip
        {
            get { return string.Format("Task ID: {0}", Task.TaskID); }
        }

        public string TaskStatus
        {
            get
            {
                // Fully qualified because this property, also named TaskStatus, hides the enum
                // inside TaskUI.
                if (Task.Status != global::Torritix.SccmPlugin.AMTPlugin.Data.Tasks.TaskStatus.Running)
                {
                    // StatusDictionary needs an entry for each status cast to int; a missing key
                    // makes the indexer throw.
                    return StatusDictionary[(int)Task.Status];
                }
                return GetRunningTaskStatus();
            }
        }

        private string GetRunningTaskStatus()
        {
            // The middle number counts clients whose result code is not None, plus one. For
            // example, 2 of 5 clients with results gives "<running text> - 3/5".
            return string.Format("{0} - {1}/{2}",
                StatusDictionary[(int)Task.Status],
                Task.Clients.Count(c => c.TaskResultCode != TaskResultCode.None) + 1,
                Task.Clients.Count);
        }
    }
}
