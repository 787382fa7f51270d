/*
 * Holds the tasks shown in the UI, each Task wrapped in a TaskUI built with status names from
 * TaskStatus.xml. Type and category dictionaries are also loaded from their own XML files. Update
 * compares an incoming task collection with the current one and, only when they differ, replaces
 * the whole Tasks collection, which raises a property change. An id-keyed dictionary of the
 * current tasks is built lazily and discarded whenever Tasks is replaced.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Threading;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Common;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class TaskListModel : NotifyPropChanged
    {
        #region public properties

        public Dictionary<int, string> StatusDictionary { get; private set; }

        public Dictionary<int, string> TaskTypeDictionary { get; private set; }

        public Dictionary<int, string> TaskCategoryDictionary { get; private set; }

        public ObservableCollection<TaskUI> Tasks
        {
            get
            {
                return this._tasks;
            }

            set
            {
                this._tasks = value;
                // Dropping the cached dictionary makes the next TasksDictionary read rebuild it
                // from the new collection.
                this._tasksDictionary = null;
                OnPropertyChanged("Tasks");
            }
        }

        public Dictionary<int, TaskUI> TasksDictionary
        {
            get
            {
                if (this._tasksDictionary == null)
                {
                    // Built on first access. ToDictionary throws if two tasks share a TaskID.
                    this._tasksDictionary = Tasks.ToDictionary(t => t.Task.TaskID);
                }

                return this._tasksDictionary;
            }
        }

        #endregion

        public TaskListModel(ICollection<Task> tasks)
        {
            var statusConfig = ContentHelper.ReadXmlConfig("TaskStatus.xml", ContentHelper.XmlFileLocation.Default);
            var typeConfig = ContentHelper.ReadXmlConfig("TaskType.xml", ContentHelper.XmlFileLocation.Default);
            var categoryConfig = ContentHelper.ReadXmlConfig("TaskCategory.xml", ContentHelper.XmlFileLocation.Default);

            this.StatusDictionary = ContentHelper.XMLConfigFileToDictionary(statusConfig);
            this.TaskTypeDictionary = ContentHelper.XMLConfigFileToDictionary(typeConfig);
            this.TaskCategoryDictionary = ContentHelper.XMLConfigFileToDictionary(categoryConfig);

            // StatusDictionary must already be loaded here, because every TaskUI is built with it.
            this.Tasks = new ObservableCollection<TaskUI>(
                    tasks.ToList().ConvertAll(t => new TaskUI(t, this.StatusDictionary)));
        }

        /// <summary>
        /// Returns true exactly when the collection was rebuilt, so callers can skip refreshing on
        /// false.
        /// </summary>
        public bool Update(ICollection<Task> tasks)
        {
            bool taskInfoChanged = IsTaskListChanged(tasks);

            if (taskInfoChanged)
            {
                this.Tasks = new ObservableCollection<TaskUI>(
                    tasks.ToList().ConvertAll(t => new TaskUI(t, this.StatusDictionary)));
            }

            return taskInfoChanged;
        }

        #region private members

        private ObservableCollection<TaskUI> _tasks;

        private Dictionary<int, TaskUI> _tasksDictionary;

        #endregion

        #region private methods

        /// <summary>
        /// Any difference in count, a new id that is not in the current list, or a mismatch in
        /// execution time or status counts as a change. A current task whose status is Complete
        /// also counts as a change, so a list holding any completed task is rebuilt on every
        /// Update.
        /// </summary>
        private bool IsTaskListChanged(ICollection<Task> tasks)
        {
            if (this.Tasks.Count != tasks.Count)
            {
                return true;
            }

            // Duplicate TaskIDs in the incoming collection make ToDictionary throw.
            var newTasks = tasks.ToDictionary(t => t.TaskID);

            foreach (var keyValue in newTasks)
            {
                TaskUI task;
                if (this.TasksDictionary.TryGetValue(keyValue.Key, out task))
                {
                    if ((task.Task.Status != TaskStatus.Complete && task.Task.ExecutionTime == keyValue.Value.ExecutionTime && task.Task.Status == keyValue.Value.Status) == false)
                    {
                        return true;
                    }
                }
                else
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
