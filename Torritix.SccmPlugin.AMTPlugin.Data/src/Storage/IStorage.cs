using System;
using System.Collections.Generic;
using SchemaTasks = Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using SchemaReports = Torritix.SccmPlugin.AMTPlugin.Data.Reports;
using System.Linq;
using Report = Torritix.SccmPlugin.AMTPlugin.Data.Reports.Report;
using Torritix.SccmPlugin.AMTPlugin.Data.Settings.Connection;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Storage
{
    /// <summary>
    /// Interface to communicate with the Task Controller database.
    /// </summary>
    public interface IStorage
    {
        bool InitSuccessful { get; set; }

        bool EnableLogging { get; set; }

        /// <summary>
        /// Creates tasks.
        /// </summary>
        /// <param name="task"></param>
        /// <returns>Returns the taskID associated with the task</returns>
        int CreateTask(SchemaTasks.Task task);

        /// <summary>
        /// Sets an existing task to pending.  This task will be compared at startup, and added if not already in the ACM.
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="scheduledTime"></param>
        /// <returns></returns>
        bool RerunTask(int taskID, DateTime? scheduledTime);

        /// <summary>
        /// Sets an existing task to pending.  This task will be compared at startup, and added if not already in the ACM
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="scheduledTime"></param>
        /// <param name="rerunAll"></param>
        /// <returns></returns>
        bool RerunTask(int taskID, DateTime? scheduledTime, bool rerunAll);

        /// <summary>
        /// Gets rid of older completed tasks and task results.
        /// </summary>
        void ManageTaskHistory();

        /// <summary>
        /// Updates the task start time
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        bool UpdateTaskBegin(int taskID);

        /// <summary>
        /// Updates the task end time
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        bool UpdateTaskEnd(int taskID);

        /// <summary>
        /// Updates a task
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        bool UpdateTask(SchemaTasks.Task task);

        /// <summary>
        /// Cancels an existing task.
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        bool CancelTask(int taskID);

        /// <summary>
        /// Deletes an existing task.  This does not delete task history.
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        bool DeleteTask(int taskID);

        /// <summary>
        /// Gets a task based upon the collection of tasks in the ACM.
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        SchemaTasks.Task GetTask(int taskID);

        /// <summary>
        /// Gets a collection of task based upon the collection of tasks in the ACM and filters.
        /// </summary>
        /// <param name="taskFilter"></param>
        /// <returns></returns>
        ICollection<SchemaTasks.Task> GetTasks(SchemaTasks.TaskFilter taskFilter);

        /// <summary>
        /// Gets a collection of task based upon the collection and filters.
        /// </summary>
        /// <param name="taskFilter"></param>
        /// <param name="maximum"></param>
        /// <returns></returns>
        ICollection<SchemaTasks.Task> GetTasks(SchemaTasks.TaskFilter taskFilter, int maximum);

        /// <summary>
        /// Gets a collection of task based upon the collection and filters.
        /// </summary>
        /// <param name="taskFilter"></param>
        /// <param name="maximum"></param>
        /// <param name="readOnly"></param>
        /// <returns></returns>
        ICollection<SchemaTasks.Task> GetTasks(SchemaTasks.TaskFilter taskFilter, int maximum, bool readOnly);

        /// <summary>
        /// Gets all associated task results based upon a taskID.
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        ICollection<SchemaTasks.TaskResults> GetTaskResults(int taskID);

        /// <summary>
        /// Gets a task result for a specific client.
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="networkAddress"></param>
        /// <returns></returns>
        SchemaTasks.TaskResults GetTaskResults(int taskID, string networkAddress);

        /// <summary>
        /// Sets a task result for a specific client.
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="taskResults"></param>
        /// <returns></returns>
        bool SetTaskResults(int taskID, SchemaTasks.TaskResults taskResults);

        /// <summary>
        /// Gets a task status for a specific clientbased upon a taskID.
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        SchemaTasks.TaskStatus GetTaskStatus(int taskID);

        /// <summary>
        /// Sets a task status for a specific client.
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        bool SetTaskStatus(int taskID, SchemaTasks.TaskStatus status);

        /// <summary>
        /// Gets the time that a task executed.
        /// </summary>
        /// <param name="taskID"></param>
        /// <returns></returns>
        int GetTaskExecutionTime(int taskID);

        /// <summary>
        /// Sets the time that a client executed a task that has been completed.
        /// </summary>
        /// <param name="taskID"></param>
        /// <param name="executionTime"></param>
        /// <returns></returns>
        bool SetTaskExecutionTime(int taskID, int executionTime);

        /// <summary>
        /// Gets the collection of client system information.
        /// </summary>
        /// <param name="networkAddress"></param>
        /// <returns></returns>
        SchemaTasks.SystemInfo GetSystemInfo(string networkAddress);

        /// <summary>
        /// Sets the collection of client system information.
        /// </summary>
        /// <param name="systemInfo"></param>
        /// <returns></returns>
        bool SetSystemInfo(SchemaTasks.SystemInfo systemInfo);

        /// <summary>
        /// Gets the report content based upon the report type.
        /// </summary>
        /// <param name="reportType"></param>
        /// <param name="networkAddresss"></param>
        ICollection<SchemaReports.Report> GetReportContent(SchemaReports.Report.ReportType reportType, ICollection<string> networkAddresss);

        /// <summary>
        /// Sets the report content.
        /// </summary>
        /// <param name="report"></param>
        bool SetReportContent(SchemaReports.Report report);

        /// <summary>
        /// Establishes a KVM session.
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        bool EstablishKVMSession(SchemaTasks.Client client);

        /// <summary>
        /// Get the KVM Settings
        /// </summary>
        /// <returns></returns>
        Settings.KVM.KVMSettings GetKVMSettings();

        /// <summary>
        /// Set the KVM Settings
        /// </summary>
        /// <param name="kvmSettings"></param>
        /// <returns></returns>
        bool SetKVMSettings(Settings.KVM.KVMSettings kvmSettings);

        /// <summary>
        /// Get the Connection
        /// </summary>
        /// <returns></returns>
        Connection GetConnection();

        /// <summary>
        /// Set the Credentials, Unsecure
        /// </summary>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="winUsername"></param>
        /// <param name="winPassword"></param>
        /// <returns></returns>
        bool SetCredentials(string username, string password, string winUsername, string winPassword);

        /// <summary>
        /// Get AMT Systems from SCCM.
        /// </summary>
        /// <returns></returns>
        IEnumerable<SchemaTasks.SccmSystem> GetSccmSystems();

        /// <summary>
        /// Export the certificate hash.
        /// </summary>
        /// <param name="currentPassword"></param>
        /// <param name="newPassword"></param>
        /// <param name="usbDrive"></param>
        /// <param name="setupVersion"></param>
        /// <param name="formatUSBDrive"></param>
        /// <param name="fileSystem"></param>
        /// <param name="startOOBProv"></param>
        /// <param name="maxSystems"></param>
        /// <param name="enableUCPolicyConfig"></param>
        /// <param name="certificates"></param>
        /// <returns></returns>
        bool ExportCertificateHash(string currentPassword, string newPassword, string usbDrive, string setupVersion, bool formatUSBDrive, SchemaTasks.FileSystem fileSystem, bool startOOBProv, int maxSystems, bool enableUCPolicyConfig, ICollection<Certificate> certificates);
        
    }
}
