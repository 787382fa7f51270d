using System;
using System.Collections.Generic;
using Torritix.AMTPlugin.Data.Reports;
using Torritix.AMTPlugin.Data.Settings.Connection;
using Torritix.AMTPlugin.Data.Settings.KVM;
using Torritix.AMTPlugin.Data.Tasks;

namespace Torritix.AMTPlugin.Data.Storage
{
    /// <summary>
    /// Interface for the storage
    /// </summary>
    public interface IStorage
    {
        #region Properties

        /// <summary>
        /// Reports whether storage initialisation succeeded. It is settable through the interface,
        /// so callers can change it.
        /// </summary>
        bool InitSuccessful
        {
            get;
            set;
        }

        bool EnableLogging
        {
            get;
            set;
        }
        #endregion (Properties)

        #region Tasks

        // used for creating a one-off task to be ran immediately
        int CreateTask(Task task);

        // Returning true if the rerun was successful.  Setting DateTime scheduledTime to
        // null will schedule it right now.
        // If you have a whole bunch of task results for various addresses and you want to
        // rerun only those were updated successfully pass "rerunAll = false", otherwise
        // all task results will be deleted
        bool RerunTask(int taskID, DateTime? scheduledTime);

        /// <summary>
        /// With rerunAll false, only results for addresses that ran successfully are rerun.
        /// Otherwise all task results are deleted first.
        /// </summary>
        bool RerunTask(int taskID, DateTime? scheduledTime, bool rerunAll);

        /// <summary>
        /// Implementation-defined cleanup of old tasks. Call it separately; no other member here
        /// triggers it.
        /// </summary>
        void ManageTaskHistory();

        bool UpdateTaskBegin(int taskID);

        bool UpdateTaskEnd(int taskID);

        bool UpdateTask(Task task);

        // Cancels the task if it's not running
        bool CancelTask(int taskID);

        // Deletes the task and all results
        bool DeleteTask(int taskID);

        Task GetTask(int taskID);

        ICollection<Task> GetTasks(TaskFilter taskFilter);

        ICollection<Task> GetTasks(TaskFilter taskFilter, int maximum);

        /// <summary>
        /// readOnly is passed to the implementation. Its effect on tracking of the returned tasks
        /// is decided there.
        /// </summary>
        ICollection<Task> GetTasks(TaskFilter taskFilter, int maximum, bool readOnly);

        ICollection<TaskResults> GetTaskResults(int taskID);

        /// <summary>
        /// Returns the result for one address within a task. The other overload returns all
        /// addresses for the task.
        /// </summary>
        TaskResults GetTaskResults(int taskID, string networkAddress);

        bool SetTaskResults(int taskID, TaskResults taskResults);

        TaskStatus GetTaskStatus(int taskID);

        bool SetTaskStatus(int taskID, TaskStatus status);

        /// <summary>
        /// The unit of executionTime is set by the implementation. Use the same unit for Get and
        /// Set.
        /// </summary>
        int GetTaskExecutionTime(int taskID);

        bool SetTaskExecutionTime(int taskID, int executionTime);
        #endregion (Tasks)

        #region Systems

        SystemInfo GetSystemInfo(string networkAddress);

        bool SetSystemInfo(SystemInfo systemInfo);

        #endregion (Systems)

        #region Reports

        /// <summary>
        /// Returns the stored reports of the given type for the listed addresses.
        /// </summary>
        ICollection<Report> GetReportContent(Report.ReportType reportType, ICollection<string> networkAddresss);

        bool SetReportContent(Report report);

        bool EstablishKVMSession(Client client);

        #endregion (Reports)

        #region Settings

        KVMSettings GetKVMSettings();

        bool SetKVMSettings(KVMSettings kvmSettings);

        Connection GetConnection();

        bool SetCredentials(string username, string password, string winUsername, string winPassword);

        #endregion (Settings)
        /// <summary>
        /// Get systems from SCCM
        /// </summary>
        IEnumerable<SccmSystem> GetSccmSystems();

        /// <summary>
        /// Get systems from SBS
        /// </summary>
        IEnumerable<SccmSystem> SetSbsSystems(List<DiscoveredSystem> DiscoveredClients);

        /// <summary>
        /// To export the Certificate Hash to USB Drive
        /// </summary>
        /// <param name="currentPassword"> Intel AMT Present Password </param>
        /// <param name="newPassword">Intel AMT New Password for Flash</param>
        /// <param name="usbDrive"> USB Drive Name</param>
        /// <param name="setupVersion">Setup version</param>
        /// <param name="formatUSBDrive">To Format USB Drive</param>
        /// <param name="fileSystem"> Type of the File System to Format</param>
        /// <param name="startOOBProv">To Start OOB Provisioning</param>
        /// <param name="maxSystems">Maximum Systems of an OOB Provisioning</param>
        /// <param name="enableUCPolicyConfig">To Enable UCPolicyConfig</param>
        /// <param name="certificates">Certificates to export</param>
        /// <returns>To Check Exported file Successfully</returns>
        bool ExportCertificateHash(string currentPassword, string newPassword, string usbDrive, string setupVersion,
               bool formatUSBDrive, FileSystem fileSystem, bool startOOBProv, int maxSystems,
               bool enableUCPolicyConfig, ICollection<Certificate> certificates);
    }
}
