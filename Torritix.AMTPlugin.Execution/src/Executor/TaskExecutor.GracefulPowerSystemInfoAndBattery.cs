// Purpose: Routines that perform tasks described in this module

using System;
using System.Collections.Generic;
using System.Management;
using System.Management.Automation;
using System.Linq;
using Torritix.AMTPlugin.Data.Settings.Connection;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Execution.Properties;
using Intel.Management.Wsman;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.WSManagement;
using Torritix.AMTPlugin.Data.Reports.BatteryHealth;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Execution.AMTUtils;

namespace Torritix.AMTPlugin.Execution.Executor
{
    partial class TaskExecutor : ITaskExecutor
    {
        // PowerShell script that enumerates the CIM_Battery instances of a client
        private const string BATTERY_ENUMERATION_SCRIPT =
            "\r\n" +
            "        $address = $args[0]\r\n" +
            "        $username = $args[1]\r\n" +
            "        $password = convertto-securestring -String $args[2] -AsPlainText -Force\r\n" +
            "        $credential = new-object -typename System.Management.Automation.PSCredential -argumentlist $username, $password\r\n" +
            "        $tls = $args[3]\r\n" +
            "        $kerberos = $args[4]\r\n" +
            "\r\n" +
            "        if ($kerberos)\r\n" +
            "        {\r\n" +
            "            $authentication = 'kerberos'\r\n" +
            "        }\r\n" +
            "        else\r\n" +
            "        {\r\n" +
            "            $authentication = 'digest'\r\n" +
            "        }\r\n" +
            "\r\n" +
            "        if ($tls)\r\n" +
            "        {\r\n" +
            "            $connectionuri = 'https://' + $address + ':16993/wsman'\r\n" +
            "            $spnPort = New-WSManSessionOption -SPNPort 16993\r\n" +
            "        } \r\n" +
            "        else\r\n" +
            "        {\r\n" +
            "            $connectionuri = 'http://' + $address + ':16992/wsman'\r\n" +
            "            $spnPort = New-WSManSessionOption -SPNPort 16992\r\n" +
            "        } \r\n" +
            "\r\n" +
            "        $remoteParams = @{\r\n" +
            "            ConnectionURI = $connectionuri\r\n" +
            "            Authentication = $authentication\r\n" +
            "            Credential = $credential\r\n" +
            "        }\r\n" +
            "\r\n" +
            "        if ($kerberos)\r\n" +
            "        {\r\n" +
            "            $remoteParams['SessionOption'] = $spnPort\r\n" +
            "        }\r\n" +
            "\r\n" +
            "        # execute command to enumerate batteries\r\n" +
            "        return @(Get-WSManInstance @remoteParams -Enumerate http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_Battery)\r\n" +
            "        ";

        /// <summary>
        /// Clean reboot of the client
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="taskResults"></param>
        private static bool GracefulReboot(IWSManClient wsmanClient, Connection connection, TaskResults taskResults, bool allowOSPopupAndWait)
        {
            // rc starts true and only the failure paths below set it to false. A WMI reboot that
            // returns anything other than 2 therefore counts as success, unless the AMT power
            // cycle that follows it fails.
            bool rc = true;
            // Set only when the WMI reboot returns 1. PowerStateChange also returns 1 whenever its
            // WMI call throws. The flag triggers a hard AMT power off and power on at the end of
            // the method.
            bool performAmtFollowOnOperation = false;

            // A second WS-Man connection, built from the same connection settings as wsmanClient.
            // It is used only to read the power state and to wake a deep-sleeping client before
            // the branch.
            IWsmanConnection wsmanConnection = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);

            // GetSystemPowerState logs and rethrows on any failure, so an unreachable client or an
            // unparsable power state leaves GracefulReboot as an exception rather than a false
            // result.
            PowerState powerState = GetSystemPowerState(wsmanConnection);
            Log.write(LogLevel.INFO, "EXECUT-GRB1: : Entering GracefulReboot with power state = " + powerState);

            if (powerState == PowerState.SleepDeep)
            {
                // On failure the method returns false at once, without setting any result code
                // here, and none of the reboot steps run.
                if (!AMTPowerOnPlusPollAndWait(wsmanConnection, powerState, taskResults))
                {
                    Log.write(LogLevel.INFO, "EXECUT-GRB2: AMTPowerOnPlusPollAndWait method failed");
                    return false;
                }
            }

            // Any power state other than these three skips the OS reboot and gets a plain AMT
            // power on in the else branch.
            if (powerState == PowerState.PowerOn || powerState == PowerState.SleepLight || powerState == PowerState.SleepDeep)
            {
                // The AMT graceful reboot needs all of the following: the caller allows an OS
                // popup and wait, the client is in PowerOn or SleepLight, the firmware reports
                // support, and the service named by LMS_SERVICE_NAME is Running with status OK.
                // The && chain short-circuits left to right, so the remote WMI service query runs
                // only if the cheaper checks pass. Any check that fails falls through to the WMI
                // reboot.
                if (allowOSPopupAndWait && (powerState == PowerState.PowerOn || powerState == PowerState.SleepLight) && IsAMTGracefulRebootSupported(wsmanClient) && (IsWindowsServiceRunning(connection.NetworkAddress, connection.WinUsername, connection.WinPassword, LMS_SERVICE_NAME)))
                {
                    rc = AMTGracefulReboot(wsmanClient, connection, taskResults);
                }
                else
                {
                    Log.write(LogLevel.INFO, "EXECUT-GRB3: Executing a graceful OS reboot via WMI...");
                    // Calls the Win32_OperatingSystem Reboot method over WMI. It uses the Windows
                    // credentials (WinUsername, WinPassword), not the AMT username and password
                    // used for WS-Man.
                    uint returnCode = PowerStateChange(connection.NetworkAddress, connection.WinUsername, connection.WinPassword, "Reboot");
                    // Return value 2 is recorded in taskResults as OS_RESTART_ERROR. Value 1 leads
                    // to the AMT power cycle. Every other value, including 10 when WMI lists no
                    // operating system instance, leaves rc true.
                    if (returnCode == 2)
                    {
                        rc = false;
                        taskResults.ResultCode = TaskResultCode.FAILED_OTHER;
                        taskResults.ResultDescription = ResultDescription.Default.OS_RESTART_ERROR;
                        Log.write(LogLevel.ERROR, "EXECUT-GRB4: Unknown error encountered during gracefulReboot at network address: " + connection.NetworkAddress);
                    }
                    else if (returnCode == 1)
                    {
                        Log.write(LogLevel.INFO, "EXECUT-GRB5: Operating system unresponsive, hard restart required");
                        performAmtFollowOnOperation = true;
                    }
                }
            }
            else
            {
                Log.write(LogLevel.INFO, "EXECUT-GRB6: Power state is S4 or S5; only an AMT power on is required");
                // For a client that is not in PowerOn, SleepLight or SleepDeep, the outcome of the
                // AMT power on is the whole result.
                rc = AMTPowerOn(wsmanClient, connection, taskResults);
            }

            // Example: the WMI call throws because the OS does not answer, so PowerStateChange
            // returns 1. The flag is set, AMT powers the client off, the thread waits 3 seconds,
            // then AMT powers it on. rc reflects the last of these steps that ran.
            if (performAmtFollowOnOperation)
            {
                rc = AMTPowerOff(wsmanClient, connection, taskResults);
                if (rc)
                {
                      Log.write(LogLevel.ERROR, "EXECUT-GRB7: Pause between AMT power off and AMT power on");
                      // Blocks the calling thread for 3000 ms. The event is created unsignalled
                      // and nothing signals it, so WaitOne simply times out.
                      new System.Threading.ManualResetEvent(false).WaitOne(3000);
                      // Runs only if the power off succeeded. Otherwise rc keeps the false
                      // returned by AMTPowerOff and the client stays off.
                      rc = AMTPowerOn(wsmanClient, connection, taskResults);
                }
            }

            Log.write(LogLevel.INFO, "EXECUT-GRB8: Exiting GracefulReboot with result = " + rc);
            return rc;
        }

        /// <summary>
        /// Get the current power state of the system.
        /// </summary>
        /// <param name="wsmanClient"></param>
        /// <returns></returns>
        public static PowerState GetSystemPowerState(IWsmanConnection wsmanClient)
        {
            Log.write(LogLevel.INFO, "EXECUT-GSP1: Entering");
            try
            {
                // Reference to the CIM_ComputerSystem named ManagedSystem. It is used as the
                // UserOfService selector so the enumeration returns only the power associations of
                // the host system.
                IManagedReference joinRef = wsmanClient.NewReference("SELECT * FROM CIM_ComputerSystem WHERE  Name='ManagedSystem'");
                IManagedReference mpsRef = wsmanClient.NewReference("CIM_AssociatedPowerManagementService");
                string powerSaveValue = string.Empty;

                mpsRef.AddSelector("UserOfService", joinRef);
                // Enumerates CIM_AssociatedPowerManagementService instances, using the selector
                // filter dialect so that only instances matching the UserOfService selector come
                // back.
                IWsmanEnumeration enumerations = mpsRef.Enumerate("http://schemas.dmtf.org/wbem/wsman/1/wsman/SelectorFilter", null);
                // Every association whose ServiceProvided is a CIM_PowerManagementService
                // overwrites powerSaveValue, so when there are several matches the last one wins.
                foreach (IWsmanItem item in enumerations)
                {
                    if (item.Object.GetProperty("ServiceProvided").IsA("CIM_PowerManagementService"))
                    {
                        IManagedInstance assocItem = item.Object;
                        powerSaveValue = assocItem.GetProperty("PowerState").ToString();
                    }
                }

                // The PowerState property arrives as text and is parsed into the enum; Enum.Parse
                // accepts both member names and numeric strings. A numeric string outside the
                // enum's defined members still parses to that number. If no association matched,
                // powerSaveValue is still empty and Enum.Parse throws, which the catch below logs.
                PowerState rc = (PowerState)Enum.Parse(typeof(PowerState), powerSaveValue);
                Log.write(LogLevel.INFO, "EXECUT-GSP2: power state = " + rc);
                return rc;
            }
            catch (Exception exc)
            {
                Log.write(LogLevel.INFO, "EXECUT-GSP3: Exiting with error result = " + exc.Message);
                // The exception is passed on after logging, so callers such as GracefulReboot and
                // ChangeSystemPowerState must handle it themselves.
                throw exc;
            }
        }

        /// <summary>
        /// Asks the AMT power management service to move ManagedSystem to powerState by invoking
        /// RequestPowerStateChange. It returns true only when ReturnValue is 0; any other value
        /// records POWER_STATE_CHANGE_ERROR in taskResults. WS-Man exceptions are not caught here.
        /// </summary>
        public static bool ChangeSystemPowerState(IWsmanConnection wsmanClient, PowerState powerState, TaskResults taskResults)
        {
            bool rc = false;
            // The log line reads the current state first, which costs an extra WS-Man round trip.
            // If that read throws, no state change is requested at all.
            Log.write(LogLevel.INFO, "EXECUT-CSP1: Entering ChangePowerState with current state of [{0}] and requested state of [{1}]", GetSystemPowerState(wsmanClient), powerState);
            IManagedReference powerMgmtRef = wsmanClient.NewReference("SELECT * FROM CIM_PowerManagementService WHERE Name='Intel(r) AMT Power Management Service'");
            IManagedInstance inputPowerState = powerMgmtRef.CreateMethodInput("RequestPowerStateChange");
            // The requested state is sent as the enum's integer value in text form, for example
            // the member with value 2 goes out as "2".
            inputPowerState.SetProperty("PowerState", ((int)powerState).ToString());
            IManagedReference computerSystemRef = wsmanClient.NewReference("SELECT * FROM CIM_ComputerSystem WHERE Name='ManagedSystem'");
            // ManagedElement names the system whose power state is to change, here the same
            // ManagedSystem instance that GetSystemPowerState reads.
            inputPowerState.SetProperty("ManagedElement", computerSystemRef);

            IManagedInstance outputPowerState = powerMgmtRef.InvokeMethod(inputPowerState);
            IWsmanItem returnValue = outputPowerState.GetProperty("ReturnValue");

            // Convert.ToInt32 throws on a non-numeric ReturnValue, and that exception is not
            // caught in this method.
            if (Convert.ToInt32(returnValue.ToString()) == 0)
            {
                rc = true;
                Log.write(LogLevel.INFO, "EXECUT-CSP2: Power state change (to {0}) SUCCESSFUL", powerState);
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.FAILED_OTHER;
                taskResults.ResultDescription = ResultDescription.Default.POWER_STATE_CHANGE_ERROR;
                Log.write(LogLevel.ERROR, "EXECUT-CSP3: RequestPowerStateChange returned error code: {0}", Convert.ToInt32(returnValue.ToString()));
            }

            return rc;
        }

        /// <summary>
        /// Invoke the Win32_OperatingSystem method named by powerState
        /// </summary>
        /// <param name="networkAddress"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="powerState"></param>
        /// <returns></returns>
        public static uint PowerStateChange(string networkAddress, string username, string password, string powerState)
        {
            // 10 survives only when the query returns no Win32_OperatingSystem instance.
            // GracefulReboot treats it as neither 1 nor 2, so rc stays true in that case.
            uint returnValue = 10;
            ManagementScope scope = null;
            ConnectionOptions options = new ConnectionOptions();
            ObjectQuery query = null;
            ManagementObjectSearcher searcher = null;

            Log.write(LogLevel.INFO, "EXECUT-PSC1: Invoking power state method = " + powerState);
            try
            {
                // Privileged WMI methods such as Reboot and Shutdown need the shutdown privilege
                // enabled on the connection.
                options.EnablePrivileges = true;
                options.Username = username;
                options.Password = password;
                // Targets the root\cimv2 namespace of the remote host, giving a path of the form
                // \\address\ROOT\CIMV2.
                scope = new ManagementScope("\\\\" + networkAddress + "\\ROOT\\CIMV2", options);
                // Connect throws on bad credentials or an unreachable host. The catch below turns
                // that into return value 1.
                scope.Connect();
                query = new ObjectQuery("SELECT * FROM Win32_OperatingSystem");

                searcher = new ManagementObjectSearcher(scope, query);

                using (searcher)
                using (ManagementObjectCollection results = searcher.Get())
                foreach (ManagementObject wmiItem in results)
                {
                    // powerState here is a Win32_OperatingSystem method name such as "Reboot", not
                    // the PowerState enum. The method is invoked with no arguments on every
                    // instance, and the last return value is kept. Unboxing with (uint) throws if
                    // the method returns another type, and the catch then yields 1.
                    object rc = wmiItem.InvokeMethod(powerState, new object[] { });
                    returnValue = (uint)rc;
                }
            }
            catch (Exception exc)
            {
                // Every exception maps to 1, the same value GracefulReboot answers with a hard AMT
                // power cycle.
                returnValue = 1;
                Log.write(LogLevel.ERROR, "EXECUT-PSC2: Power state method threw an exception = " + exc.Message);
            }

            return returnValue;
        }

        /// <summary>
        /// IsWindowsServiceRunning
        /// </summary>
        /// <param name="networkAddress"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="serviceName"></param>
        /// <returns></returns>
        private static bool IsWindowsServiceRunning(string networkAddress, string username, string password, string serviceName)
        {
            // Returns true only when the named service is found with State equal to
            // SERVICE_STATE_RUNNING and Status equal to SERVICE_STATUS_OK. A missing service, any
            // other state or status, or an exception all give false.
            bool rc = false;
            bool serviceFound = false;
            ManagementScope scope = null;
            ConnectionOptions options = new ConnectionOptions();
            ObjectQuery query = null;
            ManagementObjectSearcher searcher = null;

            Log.write(LogLevel.INFO, "EXECUT-IWS1: Getting state and status of service = " + serviceName);
            try
            {
                options.EnablePrivileges = true;
                options.Username = username;
                options.Password = password;
                scope = new ManagementScope("\\\\" + networkAddress + "\\ROOT\\CIMV2", options);
                scope.Connect();
                // Fetches every Win32_Service on the host and matches the name on this side. The
                // == comparisons below are ordinal and case-sensitive.
                query = new ObjectQuery("SELECT * FROM Win32_Service");
                searcher = new ManagementObjectSearcher(scope, query);

                using (searcher)
                using (ManagementObjectCollection results = searcher.Get())
                foreach (ManagementObject wmiItem in results)
                {
                    if (wmiItem["Name"].ToString() == serviceName)
                    {
                        Log.write(LogLevel.INFO, "EXECUT-IWS2: Service [{0}] found; State is [{1}]; Status is [{2}]", wmiItem["Name"], wmiItem["State"], wmiItem["Status"]);
                        // State is checked before Status. A service that is Running but whose
                        // Status is not SERVICE_STATUS_OK still counts as not running.
                        if (wmiItem["State"].ToString() == SERVICE_STATE_RUNNING)
                        {
                            if (wmiItem["Status"].ToString() == SERVICE_STATUS_OK)
                            {
                                Log.write(LogLevel.INFO, "EXECUT-IWS3: Service is running, and service status is OK; return true");
                                rc = true;
                            }
                            else
                            {
                                Log.write(LogLevel.INFO, "EXECUT-IWS4: Service is running, but service status is not OK; return false");
                            }
                        }
                        else
                        {
                            Log.write(LogLevel.INFO, "EXECUT-IWS5: Service is not running; return false");
                        }

                        // The loop stops at the first service with a matching name, and its state
                        // alone decides the result.
                        serviceFound = true;
                        break;
                    }
                }

                if (!serviceFound)
                {
                    Log.write(LogLevel.INFO, "EXECUT-IWS6: Service [{0}] was not found; return false", serviceName);
                }
            }
            catch (Exception exc)
            {
                // The exception is swallowed and rc stays false. In GracefulReboot this makes the
                // reboot fall back to the WMI path instead of failing.
                Log.write(LogLevel.ERROR, "EXECUT-IWS7: Get services query threw an exception = " + exc.Message);
            }

            Log.write(LogLevel.INFO, "EXECUT-IWS8: Returning = " + rc);
            return rc;
        }

        /// <summary>
        /// Query hostname, domain name, bios version, serial number, asset tag, and system model of a device and populates the systemInfo object which is returned in the result
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="systemInfo"></param>
        /// <returns></returns>
        public TaskResults QuerySystemInfo(Connection connection, SystemInfo systemInfo)
        {
            Log.write(LogLevel.INFO, "EXECUT-QSI1: Entering with connection: " + connection.ToString());
            // The result starts as SUCCESS and is overwritten only on a failure path below.
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);
            // A null client is reported as NO_HLP with CLIENT_UNAVAILABLE, and no query is
            // attempted.
            IWSManClient wsmanClient = GetWsManClient(connection);

            if (wsmanClient != null)
            {
                // systemInfo is filled in place. After a failure it may be partly filled, holding
                // whatever the steps before the failing one wrote.
                if (!querySystemInfo(wsmanClient, systemInfo))
                {
                    taskResults.ResultCode = TaskResultCode.FAILED_OTHER;
                    taskResults.ResultDescription = ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.NO_HLP;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.INFO, "EXECUT-QSI2: Exiting with taskResults : " + taskResults.ToString());
            return taskResults;
        }

        /// <summary>
        /// Query hostname, domain name, bios version, serial number, asset tag, and system model of a client and populates the systemInfo object
        /// </summary>
        /// <param name="wsmanClient"></param>
        /// <param name="systemInfo"></param>
        /// <returns></returns>
        private static bool querySystemInfo(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            // Steps run in order and each runs only if the previous one succeeded, so a failure
            // leaves the later fields untouched. The firmware version is read first in every case,
            // and its outcome does not affect retVal.
            bool retVal = false;

            // read firmware version
            systemInfo.FirmwareVersion = GetFwVersion(wsmanClient);

            // read host and domain name from AMT_GeneralSettings
            if (GetHostAndDomainName(wsmanClient, systemInfo))
            {
                // read bios version from CIM_BIOSElement.Version if it exists
                if (GetBIOSVersion(wsmanClient, systemInfo))
                {
                    // read servicetag and asset tag from CIM_Chassis
                    if (GetChassisInfo(wsmanClient, systemInfo))
                    {
                        // Reached only when host/domain name, BIOS version and chassis info were
                        // all read successfully.
                        retVal = true;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Get hostname and domain name from AMT_GeneralSettings and updatel the systemInfo
        /// </summary>
        /// <param name="wsmanClient"></param>
        /// <param name="systemInfo"></param>
        /// <returns></returns>
        private static bool GetHostAndDomainName(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            // Any exception from the Get below, not only a missing instance, makes this return
            // false.
            bool retVal = true;
            try
            {
                AMT_GeneralSettings generalSettings = new AMT_GeneralSettings(wsmanClient);
                generalSettings.Get();
                // DomainName and HostName are copied only when present. An absent value leaves
                // whatever systemInfo already held.
                if (generalSettings.DomainNameExist)
                {
                    systemInfo.DomainName = generalSettings.DomainName;
                }
                if (generalSettings.HostNameExist)
                {
                    systemInfo.HostName = generalSettings.HostName;
                }
            }
            catch
            {
                retVal = false; // instance not found
                Log.write(LogLevel.ERROR, "EXECUT-GHD1: Error accesssing AMT_GeneralSettings for host: {0}", wsmanClient.Connection.Host);
            }

            return retVal;
        }

        /// <summary>
        /// Get the BIOS version from CIM_BIOSElement and update systemInfo
        /// </summary>
        /// <param name="wsmanClient"></param>
        /// <param name="systemInfo"></param>
        /// <returns></returns>
        private static bool GetBIOSVersion(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            bool retVal = true;
            try
            {
                CIM_BIOSElement biosEntry = new CIM_BIOSElement(wsmanClient);
                biosEntry.Get();
                // Version is copied as returned, with no existence check and no trimming, unlike
                // the chassis fields.
                systemInfo.BiosVersion = biosEntry.Version;
            }
            catch
            {
                retVal = false; // instance not found
                Log.write(LogLevel.ERROR, "EXECUT-GBV1: Error accesssing CIM_BIOSElement for host: {0}", wsmanClient.Connection.Host);
            }

            return retVal;
        }

        /// <summary>
        /// Get the service tag, asset tag and machine model from CIM_Chassis and update systemInfo
        /// </summary>
        /// <param name="wsmanClient"></param>
        /// <param name="systemInfo"></param>
        /// <returns></returns>
        private static bool GetChassisInfo(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            // Type, model and asset tag are reset first, so an early return leaves these defaults
            // rather than stale values. ServiceTag is not reset and keeps its previous value when
            // the chassis has no serial number.
            systemInfo.MachineType = MachineType.Unknown;
            systemInfo.MachineModel = string.Empty;
            systemInfo.AssetTag = string.Empty;

            // Looks up the CIM_ComputerSystem instance named by INSTANCE_MANAGED_SYSTEM. A null
            // result aborts the whole system-info query.
            CIM_ComputerSystem computerSystem = GetCIMComputerSystem(wsmanClient, INSTANCE_MANAGED_SYSTEM);
            if (computerSystem != null)
            {
                // get the machine type
                if (computerSystem.Dedicated.Length > 0)
                {
                    // Only the first Dedicated entry is checked. The value 33 gives Notebook and
                    // any other value gives Desktop. An empty array leaves Unknown, which
                    // QueryBatteryHealth then answers with NOTEBOOK_ONLY_SUPPORT.
                    if (computerSystem.Dedicated[0] == 33)
                    {
                        systemInfo.MachineType = MachineType.Notebook;
                    }
                    else
                    {
                        systemInfo.MachineType = MachineType.Desktop;
                    }
                }
            }
            else
            {
                Log.write(LogLevel.INFO, "EXECUT-GCI1: Unable to access CIM_ComputerSystem 'ManagedSystem' instance");
                return false;
            }

            // First finds the managed host reference, then follows its CIM_ComputerSystemPackage
            // association to the CIM_Chassis below. Both lookups must succeed or the method
            // returns false.
            CimReference hostReference = AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);

            if (hostReference != null)
            {
                CIM_Chassis chassis = (CIM_Chassis)AssociationTraversalTypedUtils.GetAssociated(wsmanClient, hostReference, typeof(CIM_Chassis),
                    typeof(CIM_ComputerSystemPackage));

                if (chassis != null)
                {
                    // assign the model
                    if (chassis.ModelExist)
                    {
                        // Model and serial number are trimmed, so padded firmware strings are
                        // stored without surrounding spaces.
                        systemInfo.MachineModel = chassis.Model.Trim();
                    }

                    // assign serial number (service tag)
                    if (chassis.SerialNumberExist)
                    {
                        systemInfo.ServiceTag = chassis.SerialNumber.Trim();
                    }

                    // assign asset tag
                    if (chassis.Tag != ASSET_TAG_DEFAULT)
                    {
                        // When Tag equals ASSET_TAG_DEFAULT, AssetTag stays empty. The comparison
                        // is made on the untrimmed value.
                        systemInfo.AssetTag = chassis.Tag.Trim();
                    }
                }
                else
                {
                    Log.write(LogLevel.ERROR, "EXECUT-GCI2: Unable to access CIM_Chassis for host: " + wsmanClient.Connection.Host);
                    return false;
                }
            }
            else
            {
                Log.write(LogLevel.ERROR, "EXECUT-GCI3: Unable to access managed host for: " + wsmanClient.Connection.Host);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Query Battery health (if applicable) and system information of a device and populates the systemInfo and colBatteryInfo objects which are returned in the result
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="systemInfo"></param>
        /// <param name="colBatteryInfo"></param>
        /// <returns></returns>
        public TaskResults QueryBatteryHealth(Connection connection, SystemInfo systemInfo, ICollection<BatteryInfo> colBatteryInfo)
        {
            // systemInfo.ToString() is called before anything else, so systemInfo must not be null
            // here.
            Log.write(LogLevel.INFO, "EXECUT-QBH1: Entering with connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString());
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);

            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                // System info must be read first because MachineType, set by GetChassisInfo,
                // decides whether batteries are queried at all.
                if (querySystemInfo(wsmanClient, systemInfo))
                {
                    // verify the device is a notebook, then query battery information
                    if (systemInfo.MachineType == MachineType.Notebook)
                    {
                        // Batteries are read over a new WS-Man connection built from connection,
                        // not through wsmanClient. Entries added before a failure stay in
                        // colBatteryInfo.
                        if (!GetBatteryInformation(connection, colBatteryInfo))
                        {
                            taskResults.ResultCode = TaskResultCode.FAILED_OTHER;
                            taskResults.ResultDescription = ResultDescription.Default.NO_BATTERY_INFORMATION;
                        }
                    }
                    else
                    {
                        // Desktop and Unknown machines get NOTEBOOK_ONLY_SUPPORT, and no battery
                        // query is made.
                        taskResults.ResultCode = TaskResultCode.NOTEBOOK_ONLY_SUPPORT;
                        taskResults.ResultDescription = ResultDescription.Default.NOTEBOOK_ONLY_SUPPORT;
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.FAILED_OTHER;
                    taskResults.ResultDescription = ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.NO_HLP;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.INFO, "EXECUT-QBH2: Exiting with taskResults : " + taskResults.ToString());
            return taskResults;
        }

        /// <summary>
        /// Enumerates CIM_Battery by running BATTERY_ENUMERATION_SCRIPT in PowerShell and maps each
        /// returned object's properties onto a BatteryInfo added to colBatteryInfo. It returns
        /// false only when the script yields nothing.
        /// </summary>
        private static bool GetBatteryInfo(Connection connection, ICollection<BatteryInfo> colBatteryInfo)
        {
            bool rc = true;

            // Create a list of the arguments
            ICollection<Object> arguments = new List<Object>();
            // The order of these arguments must match the script's $args indices: address,
            // username, password, TLS flag, Kerberos flag.
            arguments.Add(connection.NetworkAddress);
            arguments.Add(connection.Username);
            arguments.Add(connection.Password);
            arguments.Add(connection.Tls);
            arguments.Add(connection.Kerberos);

            // Execute the command
            ICollection<PSObject> batteryInfo = Utils.PowerShell.PSScriptManager.runScript(BATTERY_ENUMERATION_SCRIPT, arguments);

            // A null or empty result returns false and leaves colBatteryInfo unchanged.
            if (batteryInfo == null || batteryInfo.Count == 0)
            {
                rc = false;
                Log.write(LogLevel.INFO, "EXECUT-GBI1: No battery information found at network address: " + connection.NetworkAddress);
            }
            else
            {
                foreach (PSObject instance in batteryInfo)
                {
                    // The properties we will need to report battery health
                    PSMemberInfoCollection<PSPropertyInfo> batteryProperties = instance.Properties;
                    IDictionary<string, object> batteryPropertiesMap = new Dictionary<string, object>();

                    foreach (PSPropertyInfo memberInfo in batteryProperties)
                    {
                        // Property names become dictionary keys. Dictionary.Add throws
                        // ArgumentException if a name repeats, and that exception is not caught
                        // here.
                        batteryPropertiesMap.Add(memberInfo.Name, memberInfo.Value);
                    }

                    // Populate a corresponding C# Battery object instance for all CIM_Battery instances
                    BatteryInfo batteryEntry = new BatteryInfo();
                    // Every property is optional, and a missing key leaves that BatteryInfo field
                    // at its default. Each value is cast to string, so a property of another type
                    // throws InvalidCastException.
                    if (batteryPropertiesMap.ContainsKey(DEVICE_ID))
                    {
                        batteryEntry.DeviceID = (string)batteryPropertiesMap[DEVICE_ID];
                    }

                    if (batteryPropertiesMap.ContainsKey(ELEMENT_NAME))
                    {
                        batteryEntry.ElementName = (string)batteryPropertiesMap[ELEMENT_NAME];
                    }
                    
                    if (batteryPropertiesMap.ContainsKey(CHEMISTRY))
                    {
                        // Enum.ToObject accepts any integer, so a chemistry code with no matching
                        // member is stored as that raw number rather than rejected. The same holds
                        // for the other enum fields below.
                        batteryEntry.chemistry = (BatteryInfo.Chemistry)Enum.ToObject(typeof(BatteryInfo.Chemistry), ConvertToInt((string) batteryPropertiesMap[CHEMISTRY]));
                    }

                    if (batteryPropertiesMap.ContainsKey(DESIGN_CAPACITY))
                    {
                        batteryEntry.DesignCapacity = ConvertToInt((string) batteryPropertiesMap[DESIGN_CAPACITY]);
                    }

                    if (batteryPropertiesMap.ContainsKey(FULL_CHARGE_CAPACITY))
                    {
                        batteryEntry.FullChargeCapacity = ConvertToInt((string) batteryPropertiesMap[FULL_CHARGE_CAPACITY]);
                    }

                    if (batteryPropertiesMap.ContainsKey(OP_STATUS))
                    {
                        batteryEntry.OpStatus = (BatteryInfo.OperationalStatus)Enum.ToObject(typeof(BatteryInfo.OperationalStatus), ConvertToInt((string) batteryPropertiesMap[OP_STATUS]));
                    }

                    if (batteryPropertiesMap.ContainsKey(HEALTH_STATE))
                    {
                        batteryEntry.healthState = (BatteryInfo.HealthState)Enum.ToObject(typeof(BatteryInfo.HealthState), ConvertToInt((string) batteryPropertiesMap[HEALTH_STATE]));
                    }

                    if (batteryPropertiesMap.ContainsKey(ENABLED_STATE)) 
                    {
                        batteryEntry.enabledState = (BatteryInfo.EnabledState)Enum.ToObject(typeof(BatteryInfo.EnabledState), ConvertToInt((string) batteryPropertiesMap[ENABLED_STATE]));
                    }

                    if (batteryPropertiesMap.ContainsKey(REQUESTED_STATE))
                    {
                        batteryEntry.requestedState = (BatteryInfo.RequestedState)Enum.ToObject(typeof(BatteryInfo.RequestedState), ConvertToInt((string) batteryPropertiesMap[REQUESTED_STATE]));
                    }

                    if (batteryPropertiesMap.ContainsKey(BATTERY_STATUS))
                    {
                        batteryEntry.batteryStatus = (BatteryInfo.BatteryStatus)Enum.ToObject(typeof(BatteryInfo.BatteryStatus), ConvertToInt((string) batteryPropertiesMap[BATTERY_STATUS]));
                    }

                    if (batteryPropertiesMap.ContainsKey(CHARGING_STATUS))
                    {
                        batteryEntry.chargingStatus = (BatteryInfo.ChargingStatus)Enum.ToObject(typeof(BatteryInfo.ChargingStatus), ConvertToInt((string) batteryPropertiesMap[CHARGING_STATUS]));
                    }

                    if (batteryPropertiesMap.ContainsKey(CHARGE_REMAINING))
                    {
                        batteryEntry.ChargeRemaining = ConvertToInt((string) batteryPropertiesMap[CHARGE_REMAINING]);
                    }

                    // Entries are appended to the caller's collection. It is not cleared first, so
                    // any earlier contents remain.
                    colBatteryInfo.Add(batteryEntry);
                }
            }

            return rc;
        }

        /// <summary>
        /// Enumerates CIM_Battery over a new WS-Man connection and turns each item's XML into a
        /// BatteryInfo appended to colBatteryInfo. Any exception gives false. If CreateConnection
        /// returns null, nothing is queried and true is returned.
        /// </summary>
        private static bool GetBatteryInformation(Connection connection, ICollection<BatteryInfo> colBatteryInfo)
        {
            bool rc = true;

            // Uses the AMT credentials and the TLS and Kerberos flags from connection, the same
            // settings the PowerShell script variant passes to its WS-Man session.
            IWsmanConnection wsmanClient = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);

            if (wsmanClient != null)
            {
                try
                {
                    // Enumerates every CIM_Battery instance, passing the CIM schema namespace URI
                    // as the first argument and null as the second.
                    IWsmanEnumeration enumeration = wsmanClient.NewReference("CIM_Battery").Enumerate("http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2", null);

                    // A null enumeration sets the result to false, and the loop below then throws
                    // and lands in the catch, which logs it.
                    if (enumeration == null)
                    {
                        rc = false;
                        Log.write(LogLevel.INFO, "EXECUT-GBJ1: No Battery information found at {0} ", connection.NetworkAddress);
                    }

                    foreach (IWsmanItem item in enumeration)
                    {
                        // The raw XML of each instance is handed to DeserializeBatteryInfoObject.
                        // A failure on any item ends the loop through the catch.
                        BatteryInfo batteryEntry = DeserializeBatteryInfoObject(item.Object.Xml.ToString());
                        // Entries added before a failing item remain in colBatteryInfo even though
                        // the method then returns false.
                        colBatteryInfo.Add(batteryEntry);
                    }
                }
                catch (Exception exc)
                {
                    // Enumeration errors are logged and reported as a failure.
                    rc = false;
                    Log.write(LogLevel.INFO, "EXECUT-GBJ2: Error enumerating BIOS" + exc.Message);
                }
            }

            return rc;
        }
    }
}
