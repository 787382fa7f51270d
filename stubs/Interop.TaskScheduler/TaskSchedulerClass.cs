// Stand-in for the Windows Task Scheduler 2.0 service (the TaskScheduler coclass of the interop
// assembly). Under Mono a COM activation aborts the process, so this is a plain managed class.
// The task store is held in memory for the life of the process: Root is the folder "\" with the
// folders and registered tasks below it, readable by tests. Registered tasks are kept, not run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TaskScheduler
{
    public class TaskSchedulerClass : TaskScheduler
    {
        /// <summary>The root folder "\" of this machine's task store.</summary>
        public static readonly TaskFolder Root = new TaskFolder(@"\");

        public void Connect(object serverName, object user, object domain, object password)
        {
        }

        /// <summary>A path from the root, such as "\" or "\Folder\Sub".</summary>
        public ITaskFolder GetFolder(string path)
        {
            TaskFolder folder = Root;
            foreach (string name in path.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                folder = folder.Find(name);
                if (folder == null)
                {
                    // HRESULT_FROM_WIN32(ERROR_FILE_NOT_FOUND), as the service answers for a missing folder
                    throw new COMException("The system cannot find the file specified: " + path, unchecked((int)0x80070002));
                }
            }
            return folder;
        }

        public ITaskDefinition NewTask(uint flags)
        {
            return new TaskDefinition();
        }
    }

    public class TaskFolder : ITaskFolder
    {
        private readonly List<TaskFolder> folders = new List<TaskFolder>();
        private readonly Dictionary<string, RegisteredTask> tasks = new Dictionary<string, RegisteredTask>();

        internal TaskFolder(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The tasks registered in this folder, by name.</summary>
        public IDictionary<string, RegisteredTask> Tasks
        {
            get { return tasks; }
        }

        public ITaskFolderCollection GetFolders(int flags)
        {
            return new TaskFolderCollection(folders.ToArray());
        }

        public ITaskFolder CreateFolder(string subFolderName, object sddl)
        {
            if (Find(subFolderName) != null)
            {
                // HRESULT_FROM_WIN32(ERROR_ALREADY_EXISTS)
                throw new COMException("Cannot create a file when that file already exists.", unchecked((int)0x800700B7));
            }
            TaskFolder folder = new TaskFolder(subFolderName);
            folders.Add(folder);
            return folder;
        }

        /// <summary>
        /// TASK_CREATE_OR_UPDATE: a task of the same name in this folder is replaced.
        /// </summary>
        public IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition definition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl)
        {
            RegisteredTask task = new RegisteredTask(path, definition, logonType);
            tasks[path] = task;
            return task;
        }

        internal TaskFolder Find(string name)
        {
            return folders.Find(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public class TaskFolderCollection : ITaskFolderCollection
    {
        private readonly ITaskFolder[] folders;

        internal TaskFolderCollection(ITaskFolder[] folders)
        {
            this.folders = folders;
        }

        public IEnumerator GetEnumerator()
        {
            return folders.GetEnumerator();
        }
    }

    public class RegisteredTask : IRegisteredTask
    {
        internal RegisteredTask(string name, ITaskDefinition definition, _TASK_LOGON_TYPE logonType)
        {
            Name = name;
            Definition = definition;
            LogonType = logonType;
        }

        public string Name { get; private set; }

        public ITaskDefinition Definition { get; private set; }

        public _TASK_LOGON_TYPE LogonType { get; private set; }
    }

    public class TaskDefinition : ITaskDefinition
    {
        private readonly RegistrationInfo registrationInfo = new RegistrationInfo();
        private readonly TaskSettings settings = new TaskSettings();
        private readonly TriggerCollection triggers = new TriggerCollection();
        private readonly ActionCollection actions = new ActionCollection();

        public IRegistrationInfo RegistrationInfo
        {
            get { return registrationInfo; }
        }

        public ITaskSettings Settings
        {
            get { return settings; }
        }

        public ITriggerCollection Triggers
        {
            get { return triggers; }
        }

        public IActionCollection Actions
        {
            get { return actions; }
        }
    }

    public class RegistrationInfo : IRegistrationInfo
    {
        public string Author { get; set; }
        public string Description { get; set; }
    }

    public class TaskSettings : ITaskSettings
    {
        public bool RunOnlyIfNetworkAvailable { get; set; }
        public string DeleteExpiredTaskAfter { get; set; }
        public bool DisallowStartIfOnBatteries { get; set; }
        public bool WakeToRun { get; set; }
    }

    public class TriggerCollection : ITriggerCollection
    {
        private readonly List<ITrigger> triggers = new List<ITrigger>();

        public ITrigger Create(_TASK_TRIGGER_TYPE2 type)
        {
            ITrigger trigger = new TimeTrigger();
            triggers.Add(trigger);
            return trigger;
        }

        public IEnumerator GetEnumerator()
        {
            return triggers.GetEnumerator();
        }
    }

    public class TimeTrigger : ITimeTrigger
    {
        public string Id { get; set; }
        public string StartBoundary { get; set; }
        public string EndBoundary { get; set; }
    }

    public class ActionCollection : IActionCollection
    {
        private readonly List<IAction> actions = new List<IAction>();

        public IAction Create(_TASK_ACTION_TYPE Type)
        {
            IAction action = new ExecAction();
            actions.Add(action);
            return action;
        }

        public IEnumerator GetEnumerator()
        {
            return actions.GetEnumerator();
        }
    }

    public class ExecAction : IExecAction
    {
        public string Id { get; set; }
        public string Path { get; set; }
        public string Arguments { get; set; }
        public string WorkingDirectory { get; set; }
    }
}
