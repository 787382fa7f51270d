// Stand-in for the Windows Task Scheduler 2.0 COM interop assembly (the task service type library,
// namespace TaskScheduler): the interfaces and constants that 009 and 015 Scheduler call, and no more.
// 009 holds its own [ComImport][TypeIdentifier] IActionCollection: that is the embedded (no-PIA)
// copy of the interface below, which carries the same Guid as this library's type. 009 reaches the
// actions only through ITaskDefinition.Actions, so its calls bind to the type here and its own copy
// compiles against IAction and _TASK_ACTION_TYPE from here.
using System.Collections;
using System.Runtime.InteropServices;

[assembly: ImportedFromTypeLib("TaskScheduler")]

namespace TaskScheduler
{
    public interface TaskScheduler
    {
        void Connect(object serverName, object user, object domain, object password);
        ITaskFolder GetFolder(string path);
        ITaskDefinition NewTask(uint flags);
    }

    public interface ITaskFolder
    {
        string Name { get; }
        ITaskFolderCollection GetFolders(int flags);
        ITaskFolder CreateFolder(string subFolderName, object sddl);
        IRegisteredTask RegisterTaskDefinition(string path, ITaskDefinition definition, int flags, object userId, object password, _TASK_LOGON_TYPE logonType, object sddl);
    }

    public interface ITaskFolderCollection : IEnumerable
    {
    }

    public interface ITaskDefinition
    {
        IRegistrationInfo RegistrationInfo { get; }
        ITaskSettings Settings { get; }
        ITriggerCollection Triggers { get; }
        IActionCollection Actions { get; }
    }

    public interface IRegistrationInfo
    {
        string Author { get; set; }
        string Description { get; set; }
    }

    public interface ITaskSettings
    {
        bool RunOnlyIfNetworkAvailable { get; set; }
        string DeleteExpiredTaskAfter { get; set; }
        bool DisallowStartIfOnBatteries { get; set; }
        bool WakeToRun { get; set; }
    }

    public interface ITriggerCollection : IEnumerable
    {
        ITrigger Create(_TASK_TRIGGER_TYPE2 type);
    }

    public interface ITrigger
    {
        string Id { get; set; }
        string StartBoundary { get; set; }
        string EndBoundary { get; set; }
    }

    public interface ITimeTrigger : ITrigger
    {
    }

    [ComImport]
    [Guid("02820E19-7B98-4ED2-B2E8-FDCCCEFF619B")]
    public interface IActionCollection : IEnumerable
    {
        [DispId(3)]
        IAction Create([In] _TASK_ACTION_TYPE Type);
    }

    public interface IAction
    {
        string Id { get; set; }
    }

    public interface IExecAction : IAction
    {
        string Path { get; set; }
        string Arguments { get; set; }
        string WorkingDirectory { get; set; }
    }

    public interface IRegisteredTask
    {
    }

    public enum _TASK_TRIGGER_TYPE2
    {
        TASK_TRIGGER_TIME = 1
    }

    public enum _TASK_ACTION_TYPE
    {
        TASK_ACTION_EXEC = 0
    }

    public enum _TASK_CREATION
    {
        TASK_CREATE_OR_UPDATE = 6
    }

    public enum _TASK_LOGON_TYPE
    {
        TASK_LOGON_INTERACTIVE_TOKEN = 3
    }
}
