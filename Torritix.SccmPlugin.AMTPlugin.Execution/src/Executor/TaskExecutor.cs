using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Utils.PowerShell;
using Torritix.SccmPlugin.AMTPlugin.Data.Settings.Connection;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Execution.AMTUtils;
using Torritix.SccmPlugin.AMTPlugin.Execution.Properties;
using Intel.Manageability.Cim.Untyped;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Linq;
using System.Management;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
namespace Torritix.SccmPlugin.AMTPlugin.Execution.Executor
{
    /// <summary>
    /// This class implements the plugin task execution interface.
    /// </summary>
    partial class TaskExecutor : ITaskExecutor
    {
        //
        // Constants    
        //
        //
        // Constant Values
        //
        private const String INSTANCE_INTEL_AMT = "Intel(r) AMT";
        private const String INSTANCE_MANAGED_SYSTEM = "ManagedSystem";

        // Unauthorized error code, 401
        private const String UNAUTHORIZED_ERROR = "401";

        //
        // BIOS Constants
        //
        private const String BIOS_CONFIGURATIONS = "BIOS Configurations";
        private const String BIOS_ATTRIBUTE_NAME = "AttributeName";
        private const String BIOS_CURRENT_VALUE = "CurrentValue";
        private const String BIOS_PENDING_VALUE = "PendingValue";
        private const String BIOS_IS_SET = "IsSet";

        // SUCCESS return value indicating staging BIOS changes is successful
        private const String SET_BIOS_SUCCEEDED = "ReturnValue = 0";

        // Script that sets the BIOS by calling WinRM on client side.
        private const String SET_BIOS_SCRIPT =
        @"
        echo off
        set address=%1
        set username=%2
        set password=%3
        set attributeName=%4
        set attributeValue=%5
        call winrm invoke SetBIOSAttribute http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_BIOSService -remote:https://%address%:16993/wsman -u:%username% -p:%password% -a:Kerberos -encoding:utf-8 -SPNPort @{AttributeName=%attributeName%;AttributeValue=%attributeValue%}
        ";

        // PasswordRequirements constants
        private const int BIOS_PASSWORD_DEFAULT_MIN_LENGTH = 4;
        private const int BIOS_PASSWORD_DEFAULT_MAX_LENGTH = 32;
        private const String BIOS_ADMIN_PASSWORD = "Administrator Password";
        private const String BIOS_ADMIN_PASSWORD_MIN = "Admin Password Min";
        private const String BIOS_ADMIN_PASSWORD_MAX = "Admin Password Max";
        private const String BIOS_SYSTEM_PASSWORD = "System Password";
        private const String BIOS_SYSTEM_PASSWORD_MIN = "System Password Min";
        private const String BIOS_SYSTEM_PASSWORD_MAX = "System Password Max";

        private const int POST_REBOOT_SLEEP_TIME = 180000;

        //
        // IPv4 Constants
        //
        private const String Ip4Mapped = "::FFFF:";

        //
        // Battery Constants
        //
        private const String DEVICE_ID = "DeviceID";
        private const String ELEMENT_NAME = "ElementName";
        private const String CHEMISTRY = "Chemistry";
        private const String DESIGN_CAPACITY = "DesignCapacity";
        private const String FULL_CHARGE_CAPACITY = "FullChargeCapacity";
        private const String OP_STATUS = "OperationalStatus";
        private const String HEALTH_STATE = "HealthState";
        private const String ENABLED_STATE = "EnabledState";
        private const String REQUESTED_STATE = "RequestedState";
        private const String BATTERY_STATUS = "BatteryStatus";
        private const String CHARGING_STATUS = "ChargingStatus";
        private const String CHARGE_REMAINING = "EstimatedChargeRemaining";

        //
        // Media device constants
        //
        private const int STORAGE_MEDIA_PACKAGE_TYPE = 15;

        private const String MEDIA_DEVICE_DVD = "DVD";

        //
        // BIOS Wipe constants
        //
        private const String BIOS_WIPE_HDD = "Remote Wipe - Internal HDD-0";
        private const String BIOS_WIPE_HDD_UNSUPPORTED = "Unsupported";
        private const String BIOS_WIPE_HDD_UNARMED = "Unarmed";
        private const String BIOS_WIPE_HDD_ARMED = "Armed";
        private const String BIOS_WIPE_HDD_ERROR = "Error";

        //
        // Misc constants
        //
        private const String ASSET_TAG_DEFAULT = "CIM_Chassis";

        private const int STATUS_SUCCESS = 0; //  Success
        private const int STATUS_ERROR = 2; //  Client error

        private const int IS_NEXT = 0; //  Is Next
        private const int IS_NEXT_SINGLE_USE = 1; //  Is Next Single Use
        private const int IS_NOT_NEXT = 32768; //  Is Not Next
        private const String BOOTSETTING_BIOSSETUP = "BIOSSetup";
        private const String BOOTSETTING_BIOSPAUSE = "BIOSPause";
        private const String BOOTSETTING_REFLASHBIOS = "ReflashBIOS";
        private const String KEY_INSTANCE_ID = "InstanceID";
        private const String ID_BOOT_CONFIG_SETTING_0 = "Intel(r) AMT: Boot Configuration 0";
        private const String ID_BOOT_CONFIG_SETTING_1 = "Intel(r) AMT:Boot Configuration 1";
        private const String BOOT_DIAGNOSTIC = "Intel(r) AMT: Force Diagnostic Boot";
        private const String STRUCTURED_BOOT_STRING = "StructuredBootString";

        // Boot Option strings 
        string bootConfigInstanceID;
        CimObjectReferencePair bootConfigSetting;
        CimObjectReferencePair bootSettingData;
        Collection<CimObjectReferencePair> orderedComponents;

        /// <summary>
        /// Power management task.
        /// </summary>
        /// <param name="connection">connection details</param>
        /// <param name="systemInfo">system information</param>
        /// <param name="command">management task information</param>
        /// <returns>task execution result</returns>
        public TaskResults ManagePower(Connection connection, SystemInfo systemInfo,
            ManagePower command)
        {
            Log.write(LogLevel.Information, "Entering ManagePower with connection: " + connection.ToString()
                + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString() +
                Log.STR_DELIM + "command: " + command.ToString());

            var taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.Success);

            // Get wsman client
            IWSManClient wsmanClient = GetWsManClient(connection);

            if (wsmanClient != null) // successful client connection
            {
                switch (command.PowerCommand)
                {
                    //
                    // Soft power off (ACPI S5 sleep state)
                    //
                    case PowerCommand.PowerOff:
                        AMTPowerOff(wsmanClient, taskResults);
                        break;

                    //
                    // Power On
                    //
                    case PowerCommand.PowerOn:
                        AMTPowerOn(wsmanClient, taskResults);
                        break;

                    //
                    // Operating system graceful shutdown
                    //
                    case PowerCommand.GracefulShutdown:
                        GracefulShutdown(wsmanClient, connection, taskResults);
                        break;

                    //
                    // Operating system graceful reboot
                    //
                    case PowerCommand.GracefulReboot:
                        GracefulReboot(wsmanClient, connection, taskResults);
                        break;

                    default:
                        taskResults.ResultCode = TaskResultCode.Failed;
                        taskResults.ResultDescription = ResultDescription.Default.BAD_CONFIGURATION;
                        Log.write(LogLevel.Debug, "Undefined power command: " + command.PowerCommand);
                        break;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.Fatal;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.Information, "Exiting ManagePower with taskResults : " + taskResults.ToString());

            return taskResults;
        }

        /// <summary>
        /// Get the power state of the specified client
        /// </summary>
        /// <param name="wsmanClient">wsman client currently connected to</param>
        /// <returns>power state</returns>
        private static PowerState GetPowerState(IWSManClient wsmanClient)
        {
            PowerState powerStateCode = PowerState.Unknown;
            CimReference managedSystemRef = AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);

            if (managedSystemRef != null)
            {
                //AMT ManagedSystem : ManagedSystemElementDependency : CIM_AssociatedPowerManagementService
                CIM_AssociatedPowerManagementService powerManagementService = (CIM_AssociatedPowerManagementService)AssociationTraversalTypedUtils.GetAssociation(wsmanClient, managedSystemRef, typeof(CIM_AssociatedPowerManagementService));
                if (powerManagementService != null)
                {
                    try
                    {
                        if (powerManagementService.PowerStateExist)
                        {
                            powerStateCode = (PowerState)Enum.ToObject(typeof(PowerState), powerManagementService.PowerState);
                        }
                    }
                    catch
                    {
                        powerStateCode = PowerState.Unknown;
                    }
                }
                else
                {
                    Log.write(LogLevel.Debug, "Error accessing power management service for host: " + wsmanClient.Connection.Host);
                }
            }
            else
            {
                Log.write(LogLevel.Debug, "Error accessing power state service for host: " + wsmanClient.Connection.Host);
            }
            return powerStateCode;
        }


        /// <summary>
        /// Change the power state of the specified client
        /// </summary>
        /// <param name="wsmanClient">wsman client currently connected to</param>
        /// <param name="powerState">requested power state</param>
        /// <param name="taskResults">result container to be returned</param>
        /// <returns>true/false; true for success</returns>
        private static bool ChangePowerState(IWSManClient wsmanClient, PowerState powerState, TaskResults taskResults)
        {
            bool result = false;

            Log.write(LogLevel.Information, "Entering ChangePowerState with current state of [{0}] and requested state of [{1}]",
                GetPowerState(wsmanClient), powerState);

            CimReference managedHostRef = AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);
            if (managedHostRef != null)
            {
                //AMT ManagedSystem : PowerManagementService : CIM_HostedService
                CIM_PowerManagementService powerManagementService = (CIM_PowerManagementService)AssociationTraversalTypedUtils
                    .GetAssociated(wsmanClient, managedHostRef, typeof(CIM_PowerManagementService), typeof(CIM_HostedService));
                if (powerManagementService != null)
                {
                    CimReference managedElementReference = null;
                    uint retval = powerManagementService.RequestPowerStateChange((ushort)powerState, managedHostRef, (CimDateTime)null, (CimDateTime)null, out managedElementReference);

                    if (retval == 0)
                    {
                        result = true;
                        Log.write(LogLevel.Information, "Power state change (to {0}) SUCCESSFUL", powerState);
                    }
                    else
                    {
                        taskResults.ResultCode = TaskResultCode.Failed;
                        taskResults.ResultDescription = ResultDescription.Default.POWER_STATE_CHANGE_ERROR;
                        Log.write(LogLevel.Debug, "RequestPowerStateChange returned error code: {0}", retval);
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.Failed;
                    taskResults.ResultDescription = ResultDescription.Default.POWER_STATE_CHANGE_ERROR;
                    Log.write(LogLevel.Debug, "Error accessing power state change service for host: {0}", wsmanClient.Connection.Host);
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.Failed;
                taskResults.ResultDescription = ResultDescription.Default.LOST_CONNECTION;
            }
            return result;
        }

        /// <summary>
        /// Issue an ACPI soft (S5) power off command
        /// </summary>
        /// <param name="wsmanClient">wsman client currently connected to</param>
        /// <param name="taskResults">result container to be returned</param>
        /// <returns>true/false; true for success</returns>
        private static bool AMTPowerOff(IWSManClient wsmanClient, TaskResults taskResults)
        {
            Log.write(LogLevel.Information, "Issuing AMTPowerOff command...");

            return ChangePowerState(wsmanClient, PowerState.PowerOffSoft, taskResults);
        }

        /// <summary>
        /// Issue a power on command
        /// </summary>
        /// <param name="wsmanClient">wsman client currently connected to</param>
        /// <param name="taskResults">result container to be returned</param>
        /// <returns>true/false; true for success</returns>
        private static bool AMTPowerOn(IWSManClient wsmanClient, TaskResults taskResults)
        {
            Log.write(LogLevel.Information, "Issuing AMTPowerOn command...");

            return ChangePowerState(wsmanClient, PowerState.PowerOn, taskResults);
        }

        /// <summary>
        /// Issue an operating system graceful shutdown.  If that fails, issue an ACPI soft (S5) power off command.
        /// </summary>
        /// <param name="wsmanClient">wsman client currently connected to</param>
        /// <param name="connection">client connection settings</param>
        /// <param name="taskResults">result container to be returned</param>
        /// <returns>true/false; true for success</returns>
        private static bool GracefulShutdown(IWSManClient wsmanClient, Connection connection, TaskResults taskResults)
        {
            // have to assume success, because we're going to be killing the operating system
            bool success = true;
            bool hardShutdownRequired = false;

            PowerState powerState = GetPowerState(wsmanClient);
            Log.write(LogLevel.Information, "Entering GracefulShutdown with power state = " + powerState);

            if (powerState == PowerState.PowerOn || powerState == PowerState.SleepLight)
            {
                // make call to remote client to perform shutdown
                // use global function instead of advanced function to return SCCM plugin compatible results
                ICollection<object> psArgList = new List<Object>();
                psArgList.Add(connection.NetworkAddress);
                psArgList.Add(connection.WinUsername);
                psArgList.Add(connection.WinPassword);
                psArgList.Add(connection.Kerberos);

                ICollection<PSObject> result = PSScriptManager.runScript(@"
        $address = $args[0]
        $username = $args[1]
        $password = convertto-securestring -String $args[2] -AsPlainText -Force
        $credential = new-object -typename System.Management.Automation.PSCredential -argumentlist $username, $password
        $kerberos = $args[3]

        if ($kerberos)
        {
            $authentication = 'kerberos'
        }
        else
        {
            $authentication = 'default'
        }

        # return codes
        $success = 0
        $unresponsive = -1

        # check to see if OS is responsive
        $result = invoke-command -scriptblock { get-process -name 'win*' } -computername $address -authentication $authentication -credential $credential

        if ($result.Length -gt 0)
        {
	        # shutdown the operating system
            invoke-command -scriptblock { stop-computer -force } -computername $address -authentication $authentication -credential $credential
        	
	        # assume graceful shutdown was successful
	        return $success
        }
        else
        {
	        # operating system is unresponsive
	        return $unresponsive
        }
        ", psArgList);

                // check script result
                PSObject graceful_shutdown_result = result == null ? null : result.SingleOrDefault();
                if (graceful_shutdown_result == null)
                {
                    // task error
                    success = false;
                    taskResults.ResultCode = TaskResultCode.Failed;
                    taskResults.ResultDescription = ResultDescription.Default.OS_SHUTDOWN_ERROR;
                    Log.write(LogLevel.Debug, "Unknown error encountered during gracefulShutdown at network address: " + connection.NetworkAddress);
                }
                else if (graceful_shutdown_result.Equals(PSScriptManager.PSSCRIPT_UNRESPONSIVE))
                {
                    // no task error
                    // operating system unresponsive, hard (AMT) shutdown required
                    Log.write(LogLevel.Information, "Operating system unresponsive, hard shutdown required");
                    hardShutdownRequired = true;
                }
            }
            else if (powerState == PowerState.SleepDeep)
            {
                // no task error
                // cannot issue remote commands to a client in S3 sleep, hard (AMT) reboot required
                Log.write(LogLevel.Information, "Power state is in sleep state (S3), hard shutdown required");
                hardShutdownRequired = true;
            }

            if (hardShutdownRequired)
            {
                // issue power off command
                success = AMTPowerOff(wsmanClient, taskResults);
            }

            return success;
        }

        /// <summary>
        /// Issue an operating system graceful reboot.  If that fails, issue an ACPI soft (S5) power off command and then a power on command.
        /// </summary>
        /// <param name="wsmanClient">wsman client currently connected to</param>
        /// <param name="connection">client connection settings</param>
        /// <param name="taskResults">result container to be returned</param>
        /// <returns>true/false; true for success</returns>
        private static bool GracefulReboot(IWSManClient wsmanClient, Connection connection, TaskResults taskResults)
        {
            // have to assume success, because we're going to be killing the operating system
            bool success = true;
            bool hardRebootRequired = false;

            PowerState powerState = GetPowerState(wsmanClient);
            Log.write(LogLevel.Information, "Entering GracefulReboot with power state = " + powerState);

            if (powerState == PowerState.PowerOn || powerState == PowerState.SleepLight)
            {
                // make call to remote client to perform restart
                // use global function instead of advanced function to return SCCM plugin compatible results
                ICollection<object> psArgList = new List<Object>();
                psArgList.Add(connection.NetworkAddress);
                psArgList.Add(connection.WinUsername);
                psArgList.Add(connection.WinPassword);
                psArgList.Add(connection.Kerberos);

                ICollection<PSObject> result = PSScriptManager.runScript(@"
        $address = $args[0]
        $username = $args[1]
        $password = convertto-securestring -String $args[2] -AsPlainText -Force
        $credential = new-object -typename System.Management.Automation.PSCredential -argumentlist $username, $password
        $kerberos = $args[3]

        if ($kerberos)
        {
            $authentication = 'kerberos'
        }
        else
        {
            $authentication = 'default'
        }

        # return codes
        $success = 0
        $unresponsive = -1

        # check to see if OS is responsive
        $result = invoke-command -scriptblock { get-process -name 'win*' } -computername $address -authentication $authentication -credential $credential

        if ($result.Length -gt 0)
        {
            # restart the operating system
            invoke-command -scriptblock { restart-computer -force } -computername $address -authentication $authentication -credential $credential
        	
	        # assume graceful restart was successful
	        return $success
        }
        else
        {
	        # operating system is unresponsive
	        return $unresponsive
        }
        ", psArgList);

                // check script result
                PSObject graceful_reboot_result = result == null ? null : result.SingleOrDefault();
                if (graceful_reboot_result == null)
                {
                    // task error
                    success = false;
                    taskResults.ResultCode = TaskResultCode.Failed;
                    taskResults.ResultDescription = ResultDescription.Default.OS_RESTART_ERROR;
                    Log.write(LogLevel.Debug, "Unknown error encountered during graceful reboot at network address: " + connection.NetworkAddress);
                }
                else if (graceful_reboot_result.Equals(PSScriptManager.PSSCRIPT_UNRESPONSIVE))
                {
                    // no task error
                    // operating system unresponsive, hard (AMT) reboot required
                    Log.write(LogLevel.Information, "Operating system unresponsive, hard restart required");
                    hardRebootRequired = true;
                }
            }
            else if (powerState == PowerState.SleepDeep)
            {
                // no task error
                // cannot issue remote commands to a client in S3 sleep, hard (AMT) reboot required
                Log.write(LogLevel.Information, "Power state is in sleep state (S3), hard restart required");
                hardRebootRequired = true;
            }
            else // client currently in S4 or S5
            {
                // issue power on command
                Log.write(LogLevel.Information, "Power state is S4 or S5, AMT power on required");
                success = AMTPowerOn(wsmanClient, taskResults);
            }

            if (hardRebootRequired)
            {
                // issue power off command
                if ((success = AMTPowerOff(wsmanClient, taskResults)) == true)
                {
                    // delay then issue power on command
                    Thread.Sleep(Properties.Settings.Default.POWER_CYCLE_DELAY);
                    success = AMTPowerOn(wsmanClient, taskResults);
                }
            }

            Log.write(LogLevel.Information, "Exiting GracefulReboot with result = " + success);
            return success;
        }

        /// <summary>
        /// Open a WSMAN client connection to the client associated with the connection object passed in.
        /// </summary>
        /// <param name="connection">connection object used to setup WSMAN connection</param>
        /// <returns>the connected wsman client</returns>
        private static IWSManClient GetWsManClient(Connection connection)
        {
            Log.write(LogLevel.Information,
                "{0} :: Entering GetWSManClient with connection: {1}", DateTime.Now, connection.ToString());

            // Initialize an IWSManClient
            IWSManClient wsmanClient = null;
            try
            {
                wsmanClient = new DotNetWSManClient(connection.NetworkAddress, connection.Username, connection.Password,
                    connection.Tls, connection.Kerberos, "", (IWebProxy)null);
            }
                
            catch (Exception ex)
            {
                Log.write(LogLevel.Debug, "Exception thrown while attempting to instantiate DotNetWSManClient");
                Log.write(LogLevel.Debug, ex);
            }

            // Our first real CIM interaction tends to fail due
            // to the Microsoft firewall exception not applying
            // to the HTTPS ports.  Allowing for a few retries
            // just in case for unknown timing issues.
            if (wsmanClient != null)
            {
                int retry = 12;
                int retryIntervalMilliseconds = 10 * 1000; // Ten seconds

                bool wsManConnectionSuccess = false;

                while (retry > 0)
                {
                    String errorDuringConnectionAttempt = string.Empty;

                    retry--;
                    if (AssociationTraversalTypedUtils.DiscoverIntelAMT(wsmanClient, out errorDuringConnectionAttempt) != null)
                    {
                        Log.write(LogLevel.Information, 
                            "Communication with client SUCCESSFUL");
                        wsManConnectionSuccess = true;
                        break;
                    }

                    if (retry > 0)
                    {
                        // Only retry if we received an unauthorized error, connection errors return immediately on the above call
                        if (!errorDuringConnectionAttempt.Contains(UNAUTHORIZED_ERROR))
                        {
                            break;
                        }

                        Log.write(LogLevel.Information,
                            "Unable to communicate with client... [RETRY]");

                        Thread.Sleep(retryIntervalMilliseconds);
                    }
                }

                if (!wsManConnectionSuccess)
                {
                    Log.write(LogLevel.Information,
                        "Communication with client FAILED");
                    wsmanClient = null;
                }
            }
            return wsmanClient;
        }

        /// <summary>
        /// Gets the CIM_ComputerSystem instance from endpoint.
        /// </summary>
        /// <param name="wsmanClient">wsman client currently connected to</param>
        /// <param name="instanceName">instance identifier; "ManagedSystem"</param>
        /// <returns>CIM_ComputerSystem</returns>
        public static CIM_ComputerSystem GetCIMComputerSystem(IWSManClient wsmanClient, String instanceName)
        {
            CIM_ComputerSystem computerSystem = null;

            CIM_ComputerSystem.CimKeys cimKeys = new CIM_ComputerSystem.CimKeys();
            cimKeys.Name = instanceName;

            try
            {
                Collection<CIM_ComputerSystem> cimComputerSystem = CIM_ComputerSystem.Enumerate(wsmanClient, cimKeys);
                if (cimComputerSystem.Count > 0)
                {
                    computerSystem = cimComputerSystem[0];
                }
            }
            catch (WSManException wse)
            {
                Log.write(LogLevel.Information, wse);

                return null;
            }

            return computerSystem;
        }


        /// <summary>
        /// Gets the CIM Service instance requested from endpoint.
        /// </summary>
        /// <param name="wsmanClient">wsman client currently connected to</param>
        /// <param name="classType">specific type of base service</param>
        /// <returns>CimBase CIM service</returns>
        private static CimBase GetCIMService(IWSManClient wsmanClient, Type classType)
        {
            CimBase amtService = null;
            
            String errorDuringConnectionAttempt = string.Empty;
            CimReference amt = (CimReference)AssociationTraversalTypedUtils.DiscoverIntelAMT(
                    wsmanClient, out errorDuringConnectionAttempt);
            if (amt != null)
            {
                try
                {
                    amtService = AssociationTraversalTypedUtils.GetAssociated(
                        wsmanClient, amt, classType, typeof(CIM_HostedService));
                }
                catch
                { 
                    amtService = null;
                    Log.write(LogLevel.Information,
                        "CIM_HostedService is unavailable for host: " + wsmanClient.Connection.Host);
                }
            }
            
            return amtService;
        }

        /// <summary>
        /// This method is used to get the AMT version information from the endpoint.
        /// </summary>
        /// <param name="wsmanClient">wsman client currently connected to</param>
        /// <returns>fwVersion</returns>
        private static string GetFwVersion(IWSManClient wsmanClient)
        {
            string fwVersion = "";

            Collection<CimBase> softwareIdentities = AssociationTraversalTypedUtils.EnumerateAssociated(
                wsmanClient, AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient), 
                typeof(CIM_SoftwareIdentity),
                typeof(CIM_InstalledSoftwareIdentity));
            if (softwareIdentities != null)
            {
                foreach (CimBase result in softwareIdentities)
                {
                    CIM_SoftwareIdentity software = (CIM_SoftwareIdentity)result;
                    if (software.InstanceIDExist && software.InstanceID == "AMT FW Core Version")
                        if (software.VersionStringExist)
                            fwVersion = software.VersionString;
                }
                foreach (CimBase result in softwareIdentities)
                {
                    CIM_SoftwareIdentity software = (CIM_SoftwareIdentity)result;
                    if (software.InstanceIDExist && software.InstanceID == "Build Number")
                        if (software.VersionStringExist)
                            fwVersion = fwVersion + "." + software.VersionString;
                }
            }
            return fwVersion;
        }

        /// <summary>
        /// Converts a string to integer.
        /// </summary>
        /// <param name="intStr">input string which is going to be converted to integer</param>
        /// <returns>Integer value</returns>
        public static int ConvertToInt(string intStr)
        {
            int intValue;
            if (!int.TryParse(intStr, out intValue))
            {
                intValue = 0;
            }
            return intValue;
        }

        /// <summary>
        /// Convert from byte array to Hex string; "3FE1-2A42-3EF1-A2B5"
        /// </summary>
        /// <param name="byteArray">array of byte</param>
        /// <returns>hex string; "3FE1-2A42-3EF1-A2B5"</returns>
        public static string ConvertToHexString(byte[] byteArray)
        {
            StringBuilder stringBuilder = new StringBuilder();

            for (int i = 0; i < byteArray.Length; i++)
            {
                if (i % 2 == 0 && i / 2 > 0)
                {
                    stringBuilder.Append("-");
                }

                stringBuilder.AppendFormat("{0:X2}", byteArray[i]);
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Format string to 3FE1-2A42-3EF1-A2B5
        /// </summary>
        /// <param name="hexStr">input hex string</param>
        /// <returns>hex string 3FE1-2A42-3EF1-A2B5</returns>
        public static string FormatHexString(string hexStr)
        {
            StringBuilder stringBuilder = new StringBuilder();
            int i = 0;
            foreach (char c in hexStr)
            {
                if (i % 4 == 0 && i / 4 > 0)
                {
                    stringBuilder.Append("-");
                }

                stringBuilder.Append(c);

                i++;
            }

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Convert IP address from sortable integer (bigEndian) to IP string.
        /// </summary>
        /// <param name="uiIP">input sortable IP address</param>
        /// <returns>formated IP string</returns>
        public static string ConvertToIP4Address(uint uiIP)
        {
            uint baseValue = 0x000000ff;

            byte addrbyte1 = (byte)(uiIP >> 24);
            byte addrbyte2 = (byte)(uiIP >> 16 & baseValue);
            byte addrbyte3 = (byte)(uiIP >> 8 & baseValue);
            byte addrbyte4 = (byte)(uiIP & baseValue);

            return string.Format("{0}.{1}.{2}.{3}", addrbyte1, addrbyte2, addrbyte3, addrbyte4);
        }

        /// <summary>
        /// Converts unix time to DateTime format.
        /// </summary>
        /// <param name="unixDT">unix Date time</param>
        /// <returns>System.DateTime value</returns>
        private static DateTime ConvertUnixToDateTime(uint unixDT) 
        {
            DateTime dtDateTime = new DateTime(1970, 1, 1, 0, 0, 0);
            return dtDateTime.AddSeconds(unixDT);
        }

        /// <summary>
        /// Converts cim datetime to system datetime
        /// </summary>
        /// <param name="cimDT">CIM format datetime</param>
        /// <returns>system format datetime</returns>
        public static DateTime ConvertCimDateTime(CimDateTime cimDT)
        {
            return new DateTime(cimDT.Years, cimDT.Months, cimDT.Days, cimDT.Hours, cimDT.Minutes, cimDT.Seconds);
        }
    }
}
