/*
 * Sets up database access for the plugin and reads and writes task results, task execution times
 * and task cancellation. The constructor reads the connection string from settings and runs
 * InitDatabase straight away, recording the outcome in InitSuccessful. Each task operation first
 * gets a fresh data context from CreateDataContext and returns null, 0 or false if that context is
 * null. Records are then found through getSystemRecord, getClientRecord and getTaskRecord and
 * written back through submitChanges. Task results are keyed by task ID plus system, and the
 * system is looked up by its network address.
 */
using Torritix.AMTPlugin.Data.Reports;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Utils.SettingsIO;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using Tasks = Torritix.AMTPlugin.Data.Tasks;

namespace Torritix.AMTPlugin.Data.Storage
{
    public partial class Storage : IStorage
    {
        public static string KVM_VIEWER = "KVMView.exe";

        public static string UNSUPPORTED_ATTRIBUTE_DELIMITER = "|";

        #region Properties

        public string DBConnection { get; set; }

        /// <summary>
        /// InitSuccessful reflects only the single InitDatabase call the constructor makes; nothing
        /// here retries it.
        /// </summary>
        public bool InitSuccessful { get; set; }

        public bool EnableLogging { get; set; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The parameterless constructor turns logging on.
        /// </summary>
        public Storage() : this(true)
        {
        }

        public Storage(bool enableLogging)
        {
            this.EnableLogging = enableLogging;
            // EnableLogging controls only this connection-string message. The Log.write calls in
            // the methods below run regardless of it.
            this.DBConnection = SettingsHelper.GetDatabaseConnectionString();

            if (this.EnableLogging)
            {
                Log.write(LogLevel.VERBOSE, "STORG-STO1: Using database connection string: " + SettingsHelper.MaskDatabaseConnectionString(this.DBConnection));
            }

            // Schema setup runs during construction. Its failures are logged and reported through
            // InitSuccessful instead of being thrown from InitDatabase.
            this.InitSuccessful = this.InitDatabase();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Returns null when no data context can be created, and an empty list when the task has no
        /// client rows.
        /// </summary>
        public ICollection<TaskResults> GetTaskResults(int taskID)
        {
            Log.write(LogLevel.VERBOSE, "STORG-GTS1: Entering with taskID: " + taskID);

            TorritixAMTPlugin dc = this.CreateDataContext();

            if (dc == null)
            {
                return null;
            }

            // Joins each client row to its system row to get the network address. ToList runs the
            // query at this point, before the count is logged. The stored code goes through
            // Enum.ToObject, so a number with no TaskResultCode name still converts, as an unnamed
            // value.
            ICollection<Tasks.TaskResults> taskResults =
                (from client in dc.Torritix_OOBClients
                 join systemrec in dc.Torritix_OOBSystems on client.Fk_system_id equals systemrec.Pk_id
                 where client.Fk_task_id == taskID
                 select new TaskResults(systemrec.Network_address, (TaskResultCode)Enum.ToObject(typeof(TaskResultCode), client.Result_code),
                     client.Result_description, client.Result_unavailable_attributes)).ToList();

            Log.write(LogLevel.VERBOSE, "STORG-GTS2: Exiting with taskResults count: " + taskResults.Count);

            return taskResults;
        }

        /// <summary>
        /// Resolves the address to a system record, then the task and system pair to a client
        /// record. A miss at either step is logged as a warning and returns null.
        /// </summary>
        public TaskResults GetTaskResults(int taskID, string networkAddress)
        {
            TaskResults taskResults = null;

            TorritixAMTPlugin dc = this.CreateDataContext();

            if (dc == null)
            {
                return null;
            }

            Torritix_OOBSystems systemRecord = this.getSystemRecord(dc, networkAddress);

            if (systemRecord != null)
            {
                Torritix_OOBClients clientRecord = this.getClientRecord(dc, taskID, systemRecord.Pk_id);

                if (clientRecord != null)
                {
                    taskResults = new TaskResults(networkAddress, (Tasks.TaskResultCode)Enum.ToObject(typeof(Tasks.TaskResultCode),
                        clientRecord.Result_code), clientRecord.Result_description, clientRecord.Result_unavailable_attributes);
                }
                else
                {
                    Log.write(LogLevel.WARNING, "STORG-GTS1: Unable to locate client record for task ID: {0}, system ID: {1}", taskID, systemRecord.Pk_id);
                }
            }
            else
            {
                Log.write(LogLevel.WARNING, "STORG-GTS2: Unable to located system record with network address: " + networkAddress);
            }

            return taskResults;
        }

        /// <summary>
        /// Returns true only when both the system and client records exist and submitChanges
        /// succeeds. If either record is missing, it returns false and writes nothing.
        /// </summary>
        public Boolean SetTaskResults(int taskID, TaskResults taskResults)
        {
            Log.write(LogLevel.VERBOSE, "STORG-STR1: Entering setTaskResults with taskID: " + taskID + Log.STR_DELIM +
                "taskResults: " + taskResults.ToString());

            bool result = false;

            TorritixAMTPlugin dc = this.CreateDataContext();

            if (dc == null)
            {
                return false;
            }

            Torritix_OOBSystems systemRecord = this.getSystemRecord(dc, taskResults.NetworkAddress);

            if (systemRecord != null)
            {
                Torritix_OOBClients clientRecord = this.getClientRecord(dc, taskID, systemRecord.Pk_id);

                if (clientRecord != null)
                {
                    // Stored as a byte, which GetTaskResults later converts back with
                    // Enum.ToObject.
                    clientRecord.Result_code = (byte)taskResults.ResultCode;
                    clientRecord.Result_description = taskResults.ResultDescription;
                    // Keeps at most the first 256 characters. A 300-character list is cut to its
                    // first 256, while a 40-character list is stored unchanged.
                    clientRecord.Result_unavailable_attributes = taskResults.ResultUnavailableAttributes.Substring(0,
                        Math.Min(taskResults.ResultUnavailableAttributes.Length, 256));

                    result = this.submitChanges(dc);
                }
            }

            Log.write(LogLevel.VERBOSE, "STORG-STR2: Exiting with result: " + result);
            return result;
        }

        /// <summary>
        /// Returns 0 both when no context can be created and when the task record is missing. A
        /// result of 0 therefore cannot be told apart from a real zero.
        /// </summary>
        public int GetTaskExecutionTime(int taskID)
        {
            Log.write(LogLevel.VERBOSE, "STORG-GET1: Entering with taskID: " + taskID);

            int executionTime = 0;

            TorritixAMTPlugin dc = this.CreateDataContext();

            if (dc == null)
            {
                return 0;
            }

            Torritix_OOBTasks taskRecord = this.getTaskRecord(dc, taskID);

            if (taskRecord != null)
            {
                executionTime = taskRecord.Execution_time.Value;
            }

            Log.write(LogLevel.VERBOSE, "STORG-GET2: Exiting with executionTime: " + executionTime);

            return executionTime;
        }

        public Boolean SetTaskExecutionTime(int taskID, int executionTime)
        {
            Log.write(LogLevel.VERBOSE, "STORG-STE1: Entering setTaskExecutionTime with taskID: " + taskID + Log.STR_DELIM +
                    "executionTime: " + executionTime);

            // result starts as true, so a missing task record returns true with nothing written.
            // Only a null context returns false.
            bool result = true;

            TorritixAMTPlugin dc = this.CreateDataContext();

            if (dc == null)
            {
                return false;
            }

            Torritix_OOBTasks taskRecord = this.getTaskRecord(dc, taskID);

            if (taskRecord != null)
            {
                // Adds to the stored total instead of replacing it: a stored 30 plus an
                // executionTime of 15 becomes 45.
                taskRecord.Execution_time = taskRecord.Execution_time + executionTime;
                result = this.submitChanges(dc);
            }

            Log.write(LogLevel.VERBOSE, "STORG-STE2: Exiting with result: " + result);
            return result;
        }

        /// <summary>
        /// Returns null instead of throwing when the connection string is null or the context
        /// constructor fails, and logs the masked string. The caller owns the returned context.
        /// </summary>
        public TorritixAMTPlugin CreateDataContext()
        {
            TorritixAMTPlugin dc = null;

            try
            {
                if (this.DBConnection != null)
                {
                    dc = new TorritixAMTPlugin(this.DBConnection);
                }
                else
                {
                    Log.write(LogLevel.WARNING, "STORG-CDC1:  Error creating database context (connection string is null)");
                }
            }
            catch (Exception ex)
            {
                Log.write(LogLevel.WARNING, "STORG-CDC2: Error creating data context using connection string: " +
                    (this.DBConnection != null ? SettingsHelper.MaskDatabaseConnectionString(this.DBConnection) : "null"));
                Log.write(LogLevel.WARNING, ex, "STORG-CDC3: ");
            }

            return dc;
        }

        private bool InitDatabase()
        {
            bool retValue = true;
            TorritixAMTPlugin dc = this.CreateDataContext();

            if (dc != null)
            {
                try
                {
                    // The server version is only logged. First throws if the query returns no
                    // rows, and the catch below turns that into a false result.
                    var ver = dc.ExecuteQuery<string>(GetDatabaseVersion);
                    Log.write(LogLevel.VERBOSE, "STORG-IDB1: Connected SQL version: " + ver.First());

                    var res = dc.ExecuteQuery<int>(CheckDatabaseVersionSql);
                    // A first value of 1 takes the refresh branch; any other value takes the full
                    // setup branch.
                    bool checkResult = res.First() == 1;

                    if (!checkResult)
                    {
                        // Setup runs only when program settings load and the isSBS setting is
                        // false. Otherwise the database is left unchanged and the method still
                        // returns true.
                        if (SettingsIO.loadProgramSettings() && !(Boolean)SettingsIO.readProgramSetting("isSBS"))
                        {
                            // The connection is opened explicitly so that one transaction covers
                            // the version table, version row, view, indexes and init script, and
                            // they commit together.
                            dc.Connection.Open();
                            dc.Transaction = dc.Connection.BeginTransaction();
                            dc.ExecuteCommand(CreateVersionTableSql);
                            dc.ExecuteCommand(SetVersionRow);
                            dc.ExecuteCommand(CreateSCCMSystemsViewSql);
                            dc.ExecuteCommand(CreateSCCMSystemTableIndexes);
                            dc.ExecuteCommand(InitDatabaseScript);
                            dc.Transaction.Commit();
                        }
                    }
                    else
                    {
                        if (SettingsIO.loadProgramSettings() && !(Boolean)SettingsIO.readProgramSetting("isSBS"))
                        {
                            dc.Connection.Open();
                            dc.Transaction = dc.Connection.BeginTransaction();
                            // Drops the view and recreates it from the CreateSCCMSystemsViewSql
                            // text.
                            dc.ExecuteCommand(DropSCCMSystemsViewSql);
                            dc.ExecuteCommand(CreateSCCMSystemsViewSql);
                            dc.Transaction.Commit();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.write(LogLevel.WARNING, "STORG-IDB1: Error initializing database using connection string: " +
                        SettingsHelper.MaskDatabaseConnectionString(dc.Connection.ConnectionString));
                    Log.write(LogLevel.WARNING, ex, "STORG-IDB2: ");
                    retValue = false;
                }
                finally
                {
                    // Disposes the context whether setup succeeded or failed; this context is used
                    // only for setup.
                    dc.Dispose();
                }
            }
            else
            {
                Log.write(LogLevel.WARNING, "STORG-IDB3: Could not create data context");
                retValue = false;
            }

            return retValue;
        }

        public bool CancelTask(int taskID)
        {
            Log.write(LogLevel.VERBOSE, "STORG-CCT1: Entering taskID: {0}", taskID);
            bool bRetValue = false;

            TorritixAMTPlugin dc = this.CreateDataContext();

            if (dc == null)
            {
                return false;
            }

            Torritix_OOBTasks taskRecord = this.getTaskRecord(dc, taskID);

            // If the task record is missing or the task has any other status, the method returns
            // false and writes nothing.
            if (taskRecord != null)
            {
                //Task can only be cancelled if in pending or running state
                if ((TaskStatus)taskRecord.Status == TaskStatus.Pending || (TaskStatus)taskRecord.Status == TaskStatus.Running)
                {
                    // This only writes the Canceling status; the method does not stop the task
                    // itself.
                    taskRecord.Status = (byte)TaskStatus.Canceling;
                    bRetValue = this.submitChanges(dc);
                }
            }

            Log.write(LogLevel.VERBOSE, "STORG-CCT2: Exiting with result: {0}", bRetValue);
            return bRetValue;
        }

        #endregion Methods
    }
}
