using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Management.Automation;
using Intel.Manageability.WSMan;
using Microsoft.Win32;
using Microsoft.PowerShell;
using System.Windows.Forms;
using System.Diagnostics;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.PowerShell;
using Torritix.AMTPlugin.Utils.SettingsIO;
using System.Management.Automation.Runspaces;
using System.Xml;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using WSManAutomation;




namespace KVMView
{
    /// <summary>
    /// KVM main class that handles the WS-Man configuration of the system
    /// </summary>
    internal class WsmanConfig
    {
        private const string KEY_INSTANCE_ID = "InstanceID";
        private const string ID_BOOT_SETTING_DATA = "Intel(r) AMT:BootSettingData 0";
        private const string ID_BOOT_CONFIG_SETTING = "Intel(r) AMT: Boot Configuration 0";
        private const string ID_BOOT_DIAGNOSTIC = "Intel(r) AMT: Force Diagnostic Boot";
        private const string ID_WIRELESS_PORT = "Intel(r) AMT Ethernet Port Settings 1";
        private const string RETURN_VALUE = "ReturnValue";
        private const string MIN_FIRMWARE_VERSION = "6.0";
        private const string BOOTSETTING_BIOSSETUP = "BIOSSetup";
        private const string BOOTSETTING_USESOL = "UseSOL";
        private const string BOOTSETTING_USEIDER = "UseIDER";
        private const string BOOTSETTING_IDERBOOTDEVICE = "IDERBootDevice";
        private const string BOOTSETTING_BOOTMEDIAINDEX = "BootMediaIndex";
        private const string BOOTSETTING_USEPASSWORDBYPASS = "UserPasswordBypass";
        private const string IS_NEXT_SINGLE_USE = "1";

        private const int MAX_LINK_PREFERENCE_TIMEOUT = 3600;

        private const string URI_KVM_REDIRECTION_SETTING_DATA = "http://intel.com/wbem/wscim/1/ips-schema/1/IPS_KVMRedirectionSettingData";

        private BackgroundWorker _worker;
        private WSManAutomation.WSManClass _wsman;
        private WSManAutomation.IWSManSession _session;
        private WsmanState _state;

        /// <summary>
        /// WsmanConfig Constructor
        /// </summary>
        public WsmanConfig()
        {
            ResetSession();
            _worker = null;
        }

        /// <summary>
        /// Writes a message to the log file
        /// </summary>
        /// <param name="message">message</param>
        public void LogMessage(string message, string prefix = "")
        {
            if (_worker != null && _worker.IsBusy)
            {
                _worker.ReportProgress(0, message);
            }

            if (prefix != "")
            {
                message = prefix + ": " + message;
            }
            
            Log.write(LogLevel.INFO, message);
        }



        /// <summary>
        /// Writes a debug message to the log file
        /// </summary>
        /// <param name="message">message</param>
        public static void LogDebug(string message, string prefix = "")
        {
            if (prefix != "")
            {
                message = prefix + ": " + message;
            }

            Log.write(LogLevel.INFO, message);
        }


        /// <summary>
        /// Formats the message
        /// </summary>
        /// <param name="message">message</param>
        /// <returns>formatted message</returns>
        private static string FormatLogMessage(string message)
        {
            // get the calling method
            StackTrace st = new StackTrace();
            StackFrame sf = st.GetFrame(2);
            MethodBase mb = sf.GetMethod();
            string origin = string.Format("{0}.{1}", mb.ReflectedType.Name, mb.Name);

            message = String.Format("[{0}] {1}", origin, message);

            return message;
        }

        /// <summary>
        /// Open a new WS-Man session
        /// This is an extra layer surrounding createsession.
        /// </summary>
        public void StartWSManSession()
        {
            Cursor.Current = Cursors.WaitCursor;

            CreateSession();
        }

        /// <summary>
        /// Close a WS-Man session
        /// </summary>
        public void EndWSManSession()
        {
            ResetSession();

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Force a session reset
        /// </summary>
        public void ResetSession()
        {
            _state = WsmanState.None;
            _wsman = null;
            _session = null;
        }

        /// <summary>
        /// Create a WsmanSession
        /// </summary>
        public void CreateSession()
        {
            LogDebug("Entering", "KVMVUE-CSN1");

            // if the object has not been created already, lets create it!
            if (null == _wsman)
            {
                try
                {
                    _wsman = new WSManClass();
                }
                catch (Exception ex) //Unable to load WSMan API
                {
                    LogMessage(Properties.Resources.WINRM_LIB_FAILED, "KVMVUE-CSN2");
                    LogDebug(ex.StackTrace, "KVMVUE-CSN3");

                    return;
                }
            }

            // if the session has not been created, lets create it!
            if (null == _session)
            {
                IWSManConnectionOptions options = null;
                int flags = _wsman.SessionFlagUTF8();
                string url = Properties.Settings.Default.Host;
                string username = Properties.Settings.Default.UserName;
                string password = Properties.Settings.Default.Password;

                // use the admin credentials if an admin user is set and no state has been established yet
                if (!Properties.Settings.Default.AdminUser.Equals(string.Empty) && _state == WsmanState.None)
                {
                    username = Properties.Settings.Default.AdminUser;
                    password = Properties.Settings.Default.AdminPassword;
                }

                if (Properties.Settings.Default.UseTLS)
                {
                    url = "https://" + url + ":16993/wsman";
                }
                else
                {
                    url = "http://" + url + ":16992/wsman";
                    flags |= _wsman.SessionFlagNoEncryption();
                }

                if (!username.Equals(string.Empty))
                {
                    options = (IWSManConnectionOptions) _wsman.CreateConnectionOptions();
                    options.UserName = username;
                    options.Password = password;
                    flags |= _wsman.SessionFlagCredUsernamePassword();
                }

                if (Properties.Settings.Default.UseKerberos || username.Equals(string.Empty) || 
                    username.IndexOf('\\') > 0)
                {
                    Properties.Settings.Default.UseKerberos = true;
                    flags |= _wsman.SessionFlagUseKerberos();
                    flags |= _wsman.SessionFlagEnableSPNServerPort();
                    LogMessage(Properties.Resources.STATUS_USING_KERBEROS, "KVMVUE-CSN4");
                }
                else
                {
                    flags |= _wsman.SessionFlagUseDigest();
                    LogMessage(Properties.Resources.STATUS_USING_DIGEST, "KVMVUE-CSN5");
                }

                _session = (IWSManSession)_wsman.CreateSession(url, flags, options);
            }
        }

        /// <summary>
        /// Attempt to resolve DNS to a fully qualified host.
        /// If successful update the Host setting.  It so happens that setting the host
        /// forces a WSMan session reset, which is what we want to do.
        /// </summary>
        public void ResolveDNS()
        {
            if (Properties.Settings.Default.ResolveDNS)
            {
                try
                {
                    IPHostEntry hostEntry = Dns.GetHostEntry(Properties.Settings.Default.Host);
                    Properties.Settings.Default.Host = hostEntry.HostName;
                    Properties.Settings.Default.ResolveDNS = false;
                }
                catch (Exception ex)
                {
                    Log.write(LogLevel.INFO, ex, "KVMVUE-DNS1: ");
                }
            }
        }

        /// <summary>
        /// Gets or sets the wsman state
        /// </summary>
        public WsmanState State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// Gets or sets the WSManAutomation.IWSManSession
        /// </summary>
        public WSManAutomation.IWSManSession Session
        {
            get { return _session; }
            set { _session = value; }
        }

        /// <summary>
        /// Gets or sets the WSManAutomation.WSManClass
        /// </summary>
        public WSManAutomation.WSManClass Wsman
        {
            get { return _wsman; }
            set { _wsman = value; }
        }

        /// <summary>
        /// Gets or sets the background worker
        /// </summary>
        public BackgroundWorker Worker
        {
            get { return _worker; }
            set { _worker = value; }
        }
        /// <summary>
        /// Wsman state enumeration
        /// </summary>
        public enum WsmanState
        {
            Enabled,
            RandomRFBSet,
            RandomRFBClear,
            None
        }

        public enum PowerState
        {
            Unknown = 0,
            PowerOn = 2,
            SleepLight = 3,                            // CIM: Sleep - Light
            SleepDeep = 4,                             // CIM: Sleep - Deep
            PowerCycleSoft = 5,                        // CIM: Power Cycle (Off-Soft)
            PowerOffHard = 6,                          // CIM: Off - Hard
            Hibernate = 7,                             // CIM: Hibernate (Off-Soft)
            PowerOffSoft = 8,                          // CIM: Off - Soft
            PowerCycleHard = 9,                        // CIM: Power Cycle (Off-Hard)
            MasterBusReset = 10,                       // CIM: Master Bus Reset
            DiagnosticInterrupt = 11,                  // CIM: Diagnostic Interrupt (NMI)
            PowerOffSoftGraceful = 12,                 // CIM: Off - Soft Graceful
            PowerOffHardGraceful = 13,                 // CIM: Off - Hard Graceful
            MasterBusResetGraceful = 14,               // CIM: Master Bus Reset Graceful
            PowerCycleSoftGraceful = 15,               // CIM: Power Cycle Off - Soft Graceful
            PowerCycleHardGraceful = 16,               // CIM: Power Cycle Off - Hard Graceful
          }

        /// <summary>
        /// Determines if we can WSMan into the system
        /// </summary>
        public static bool CanWsman
        {
            get { return Properties.Settings.Default.UseWsman && Properties.Settings.Default.Host.Length > 0; }
        }
 
        /// <summary>
        /// Get the firmware version
        /// </summary>
       public string GetFirmwareVersion()
        {
            string version = string.Empty;
            LogDebug("Entering", "KVMVUE-GFV1");
            try
            {
                // Get a reference to the AMT BIOS version
               Intel.Manageability.WSMan.WsmanItem.Epr epr = new Intel.Manageability.WSMan.WsmanItem.Epr("CIM_SoftwareIdentity");
                epr.Selectors.Add(KEY_INSTANCE_ID, "AMT");
                Intel.Manageability.WSMan.WsmanItem wsmanItem = new Intel.Manageability.WSMan.WsmanItem();

                // get the wsman instance
                wsmanItem.Xml = _session.Get(epr.ToString(), 0);

                // search the response for the version number
                version = wsmanItem.GetProperty("VersionString");
            }
            catch (Exception ex)
            {
                LogDebug(ex.Message, "KVMVUE-GFV2");
                throw;
            }

            return version;
        }

        /// <summary>
        /// Wakes up the system or changes the power state accordingly.
        /// </summary>
        /// <returns>true if the system was awake or has changed the power state.</returns>
        public bool SystemWakeUp()
        {
            bool bRet = false;
            int pollCounter = 5;            // poll 5 times (50 seconds)
            
            PowerState pwrState = PowerState.Unknown;

            int sleepSeconds3 = Properties.Settings.Default.PowerOnFromS3PausePeriodInSeconds;
            int sleepSeconds4 = Properties.Settings.Default.PowerOnFromS4PausePeriodInSeconds;
            int sleepSeconds5 = Properties.Settings.Default.PowerOnFromS5PausePeriodInSeconds;

            int sleepSeconds = 0;

            LogDebug("Entering", "KVMVUE-SWU1");

            while (pollCounter > 0 && pwrState == PowerState.Unknown)
            {
                LogMessage(Properties.Resources.STATUS_ATTEMPTING_TO_WAKE_SYSTEM, "KVMVUE-SWU2");

                pollCounter--;

                pwrState = GetPowerState();

                if (pwrState == PowerState.Unknown)
                {
                    LogDebug(string.Format("System not awake yet. Pause for {0} seconds...", 10), "KVMVUE-SWU3");

                    // sleep for a while, then try again
                    Thread.Sleep(10 * 1000);
                }
                else
                {
                    LogMessage(Properties.Resources.STATUS_SYSTEM_AWAKE, "KVMVUE-SWU4");
                    
                    bRet = true;
                  
                    break;
                }
            }

            LogDebug("Current power state = " + pwrState, "KVMVUE-SWU5");

            if (pwrState != PowerState.PowerOn && pwrState != PowerState.SleepLight)
            {
                LogDebug("Need to power on the system...", "KVMVUE-SWU6");
                LogMessage(Properties.Resources.STATUS_POWERING_ON_SYSTEM, "KVMVUE-SWU7");

                ChangePowerState(PowerState.PowerOn);
                bRet = WaitForPowerState(PowerState.PowerOn);

                if (bRet)
                {
                    LogMessage(Properties.Resources.STATUS_SYSTEM_IS_POWERED_ON, "KVMVUE-SWU8");

                    if (pwrState == PowerState.SleepDeep)
                    {
                        sleepSeconds = sleepSeconds3;
                    }
                    else if (pwrState == PowerState.Hibernate)
                    {
                        sleepSeconds = sleepSeconds4;
                    }
                    else if (pwrState == PowerState.PowerOffSoft)
                    {
                        sleepSeconds = sleepSeconds5;
                    }

                    if (sleepSeconds > 5)
                    {
                        LogMessage(String.Format(Properties.Resources.STATUS_PAUSING_N_SECONDS, sleepSeconds), "KVMVUE-SWU9");
                    }
                    else
                    {
                        LogDebug(String.Format("Pausing {0} seconds...", sleepSeconds), "KVMVUE-SWU10");
                    }
                    Thread.Sleep(sleepSeconds * 1000);

                }                
                else
                {
                    LogMessage(Properties.Resources.STATUS_POWERING_ON_SYSTEM_FAILED, "KVMVUE-SWU11");
                }
            }

            return bRet;
        }

        /// <summary>
        /// Polls to verify that the system goes into the expected power state.
        /// Polling will stop early if we have gone beyond a max polling time period.
        /// </summary>
        /// <param name="targetPowerState">target power state</param>
        /// <returns>true if the system enters the target power state</returns>
        private bool WaitForPowerState(PowerState targetPowerState)
        {
            bool bRet = false;

            PowerState actualPowerState = PowerState.Unknown;

            int nCurrentPowerState = 0;

            int periodPerPollingAttemptInSeconds = Properties.Settings.Default.PowerStateCheckPausePeriodPerAttemptInSeconds;
            int periodPerPollingAttemptInMs = periodPerPollingAttemptInSeconds * 1000;

            int maxPollingTimeInSeconds = Properties.Settings.Default.PowerStateCheckTimeoutPeriodInSeconds;
            TimeSpan maxPollingTimeToCheck = TimeSpan.FromSeconds(maxPollingTimeInSeconds);
            
            LogDebug(string.Format("Entering: Verifying that the system enters the [{0}] state...", targetPowerState), "KVMVUE-WPS1");
            LogDebug(string.Format("Max polling time period is {0} seconds", maxPollingTimeInSeconds), "KVMVUE-WPS2");

            try
            {
                // generate the WSManInstance
                WsmanItem wsmanItem = new WsmanItem();
                WsmanItem.Epr eprCompSys = new WsmanItem.Epr("CIM_ComputerSystem");
                WsmanItem.Epr epr = new WsmanItem.Epr("CIM_AssociatedPowerManagementService");
                eprCompSys.Selectors.Add("Name", "ManagedSystem");
                epr.Selectors.Add("UserOfService", eprCompSys.ToString());

                DateTime startTime = DateTime.Now;

                // loop code for bounded period of time
                do
                {
                    LogDebug(String.Format( "Pausing for {0} seconds...", periodPerPollingAttemptInSeconds), "EXECUT-WPS3");

                    // sleeps the thread. slight interval 
                    // to not saturate the system while polling
                    new ManualResetEvent(false).WaitOne(periodPerPollingAttemptInMs);

                    try
                    {
                        // get the xml for the wsman command
                        wsmanItem.Xml = _session.Get(epr.ToString(), 0);

                        nCurrentPowerState = 0;
                        int.TryParse(wsmanItem.GetProperty("PowerState"), out nCurrentPowerState);

                        actualPowerState = (PowerState)Enum.ToObject(typeof(PowerState), nCurrentPowerState);
                        if (actualPowerState == targetPowerState)
                        {
                            LogDebug(string.Format("System is now in the [{0}] state", targetPowerState), "KVMVUE-WPS4");

                            bRet = true;

                            break;
                        }

                    }
                    catch (Exception ex)
                    {
                        LogDebug(string.Format("Get of power state threw an exception = {0}; continue checking the power state...", ex.Message), "KVMVUE-WPS5");
                    }

                } while ((DateTime.Now - startTime) <= maxPollingTimeToCheck);

                if (!bRet)
                {
                    LogDebug(string.Format("Exceeded max polling time period of {0} seconds; system failed to transition to the [{1}] state in a timely fashion: returning false", maxPollingTimeInSeconds, targetPowerState), "KVMVUE-WPS6");
                }
            }
            catch (Exception ex)
            {
                LogDebug("Wait for power state FAILED", "KVMVUE-WPS7");
                LogDebug(ex.Message, "KVMVUE-WPS8");
            }

            return bRet;
        }

        /// <summary>
        /// Gets the current power state of the system.
        /// </summary>
        /// <returns>the power state, or PowerState.Unknown if unable to determine.</returns>
        public PowerState GetPowerState()
        {
            PowerState powerState = PowerState.Unknown;

            LogDebug("Entering", "KVMVUE-GPS1");

            try
            {              
                WsmanItem wsmanItem = new WsmanItem();
                WsmanItem.Epr eprCompSys = new WsmanItem.Epr("CIM_ComputerSystem");
                WsmanItem.Epr epr = new WsmanItem.Epr("CIM_AssociatedPowerManagementService");
                eprCompSys.Selectors.Add("Name", "ManagedSystem");
                epr.Selectors.Add("UserOfService", eprCompSys.ToString());

                wsmanItem.Xml = _session.Get(epr.ToString(), 0);

                int nCurrentPowerState = 0;
                int.TryParse(wsmanItem.GetProperty("PowerState"), out nCurrentPowerState);
                powerState = (PowerState) Enum.ToObject(typeof(PowerState), nCurrentPowerState); 
            }
            catch (Exception ex)
            {
                LogDebug("GetPowerState FAILED", "KVMVUE-GPS2");
                LogDebug(ex.Message, "KVMVUE-GPS3");
            }

            return powerState;
        }

        /// <summary>
        /// Changes the system power state.
        /// </summary>
        /// <param name="powerState">power state</param>
        /// <returns>true if the change was successful</returns>
        public bool ChangePowerState(PowerState powerState)
        {
            bool bRet = true;

            LogDebug(string.Format("Entering with current state of [{0}] and requested state of [{1}]", GetPowerState(), powerState), "KVMVUE-CPS1");
            try
            {
                string methodName = "RequestPowerStateChange";
                string serviceURI = "http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2/CIM_PowerManagementService";

                // generate the input for the wsman command
                WsmanItem requestPowerStateChange = WsmanItem.CreateMethodInput(methodName, serviceURI);
                WsmanItem.Epr eprCompSys = new WsmanItem.Epr("CIM_ComputerSystem");
                eprCompSys.Selectors.Add("Name", "ManagedSystem");
                requestPowerStateChange.SetProperty("PowerState", ((int)powerState).ToString());
                requestPowerStateChange.SetProperty("ManagedElement", eprCompSys);

                // invoke the wsman command
                requestPowerStateChange.Xml = _session.Invoke(methodName, serviceURI, requestPowerStateChange.Xml, 0);
            }
            catch (Exception ex)
            {
                bRet = false;
                LogDebug("Failed to change power state to: " + powerState, "KVMVUE-CPS2");
                LogDebug(ex.Message, "KVMVUE-CPS3");
            }
            return bRet;
        }

        /// <summary>
        /// Shuts down the OS gracefully, then powers off if necessary.
        /// </summary>
        /// <returns>true if the graceful shutdown was successful or the system was in a state where a gracefull shutdown is pointless.
        ///         false otherwise.</returns>
        public bool GracefulShutdown(uint lpTimeout)
        {
            bool bRet = false;
            
            PowerState currentState = GetPowerState();

            LogDebug("Entering with current power state = " + currentState, "KVMVUE-GSD1");

            // if the power state is on, then see if we can gracefully shutdown the OS
            if (currentState == PowerState.PowerOn || currentState == PowerState.SleepLight)
            {
                Collection<object> shutDownScriptParameters = new Collection<object>
                {
                    Properties.Settings.Default.Host,
                    Properties.Settings.Default.WinUsername,
                    Properties.Settings.Default.WinPassword,
                    Properties.Settings.Default.UseKerberos
                };

                var psRes = PSScriptManager.runScript(
        @"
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
        ",
                    shutDownScriptParameters);

                PSObject res = psRes!=null? psRes.SingleOrDefault():null;

                if(res!=null && !res.Equals(PSScriptManager.PSSCRIPT_UNRESPONSIVE))
                {
                    bRet = true;                    
                }
            }
            // otherwise assume that a graceful shutdown is not applicable
            // and PowerOffSoft will shutdown a system in a low power state.
            else if (currentState == PowerState.PowerOffSoft)
            {
                bRet = true;
            }

            // give ME control of the link if it is avialable
            if (Properties.Settings.Default.WirelessLinkAvailable)
            {
                SetLinkPreference(LinkPreference.ME, lpTimeout);
            }

            if (!bRet)
            {
                ChangePowerState(PowerState.PowerOffSoft);
            }

            return bRet;
        }


        /// <summary>
        /// Reboots the operating system via graceful shutdown/power on/master bus reset if necessary.
        /// </summary>
        /// <returns>true if the graceful reset was successful or the system was in a state where a gracefull reset is pointless.
        ///         false otherwise.</returns>
        public bool GracefulReboot(uint lpTimeOut)
        {
            bool bRet = false;

            PowerState currentState = GetPowerState();
            PowerState stateNeeded = PowerState.Unknown;

            LogDebug("Entering with current power state = " + currentState, "KVMVUE-GRB1");

            // if the power state is on, then see if we can gracefully reboot the OS
            if (currentState == PowerState.PowerOn || currentState == PowerState.SleepLight)
            {
                Collection<object> rebootScriptParameters = new Collection<object>();

                LogDebug("Handling case where power state is on (S0)...", "KVMVUE-GRB2");
                rebootScriptParameters.Add(Properties.Settings.Default.Host);
                rebootScriptParameters.Add(Properties.Settings.Default.WinUsername);
                rebootScriptParameters.Add(Properties.Settings.Default.WinPassword);
                rebootScriptParameters.Add(Properties.Settings.Default.UseKerberos);

                LogDebug("Running the graceful reboot script...", "KVMVUE-GRB3");
                var psRes = PSScriptManager.runScript(
        @"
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
        ",
                    rebootScriptParameters);
                PSObject res = psRes!=null? psRes.SingleOrDefault():null;

                if (res == null || res.Equals(PSScriptManager.PSSCRIPT_UNRESPONSIVE))
                {
                    LogDebug("Graceful reboot script failed; resort to " + PowerState.MasterBusReset, "KVMVUE-GRB4");

                    stateNeeded = PowerState.MasterBusReset;
                }
                else
                {
                    LogDebug("Graceful reboot script succeeded", "KVMVUE-GRB5");

                    bRet = true;
                }
            }
            else if (currentState == PowerState.SleepDeep)
            {
                LogDebug("Handling case where power state is sleep deep (S3)...", "KVMVUE-GRB6");
                LogDebug("Changing power state to " + PowerState.PowerOn, "KVMVUE-GRB7");

                ChangePowerState(PowerState.PowerOn);
                WaitForPowerState(PowerState.PowerOn);
                LogDebug(String.Format("Pausing for {0} seconds...", Properties.Settings.Default.RebootExtraPausePeriodInSeconds), "KVMVUE-GRB8");

                new ManualResetEvent(false).WaitOne(Properties.Settings.Default.RebootExtraPausePeriodInSeconds*1000);

                LogDebug("Need to execute a master bus reset", "KVMVUE-GRB9");

                stateNeeded = PowerState.MasterBusReset;
            }
            else
            {
                LogDebug("Handling case where power state is hibernate (S4) or off (S5)...", "KVMVUE-GRB12");

                LogDebug("Need to execute a power on", "KVMVUE-GRB10");

                stateNeeded = PowerState.PowerOn;
            }            

            // give ME control of the link if it is avialable
            if (Properties.Settings.Default.WirelessLinkAvailable)
            {
                LogDebug("Giving control of the wireless link to ME...", "KVMVUE-GRB11");

                SetLinkPreference(LinkPreference.ME, lpTimeOut);
            }

            if (!bRet && stateNeeded != PowerState.Unknown)
            {
                LogDebug("Changing power state to " + stateNeeded, "KVMVUE-GRB12");
                ChangePowerState(stateNeeded);
            }

            LogDebug("Exiting with result: " + bRet.ToString(), "KVMVUE-GRB13");

            return bRet;
        }


        /// <summary>
        /// Power on the system
        /// </summary>
        public void PowerOn()
        {
            LogDebug("Entering: Power On", "KVMVUE-PON1");

            PowerState powerState = GetPowerState();

            if (powerState != PowerState.PowerOn && powerState != PowerState.SleepLight)
            {
                ChangePowerState(PowerState.PowerOn);
            }
        }

        /// <summary>
        /// Shuts down the operating system.
        /// </summary>
        public void ShutdownOS()
        {
            LogDebug("Entering: Shutdown OS", "KVMVUE-SOS1");

            GracefulShutdown(Properties.Settings.Default.LPTimeoutShutdown);
        }

        /// <summary>
        /// If the power state of the system indicates SleepDeep (S3), then power it on.
        /// </summary>
        /// <returns>true if the power state of the system is PowerState.On or the power state of the system was successfully changed to PowerState.On</returns>
        private bool PowerOnSystemIfS3()
        {
            bool bRet = true;

            LogDebug("Entering", "KVMVUE-POI1");

            PowerState currentState = GetPowerState();

            LogDebug("Current power state = " + currentState, "KVMVUE-POI2");

            if (currentState == PowerState.SleepDeep)
            {
                LogDebug("Changing power state to " + PowerState.PowerOn, "KVMVUE-POI3");

                bRet = ChangePowerState(PowerState.PowerOn);

                if (bRet)
                {
                    bRet = WaitForPowerState(PowerState.PowerOn);

                    if (bRet)
                    {
                        LogDebug(String.Format("Pausing for {0} seconds...", Properties.Settings.Default.PowerOnIfS3ExtraPausePeriodInSeconds), "KVMVUE-POI4");
                        new ManualResetEvent(false).WaitOne(Properties.Settings.Default.PowerOnIfS3ExtraPausePeriodInSeconds * 1000);
                    }
                }
            }
            else
            {
                LogDebug("No need to change the power state", "KVMVUE-POI5");
            }

            return bRet;
        }

        /// <summary>
        /// Reboots the system into the OS using a graceful reboot.
        /// </summary>
        public void RebootToOS()
        {
            LogDebug("Entering: Reboot to OS", "KVMVUE-RTO1");

            GracefulReboot(Properties.Settings.Default.LPTimeoutRebootToOS);
        }

        /// <summary>
        /// Reboots the system into the BIOS
        /// </summary>
        public void RebootToBIOS()
        {
            LogDebug("Entering: Reboot to BIOS", "KVMVUE-RTB1");

            try
            {
                // reset the boot order via CIM_BootConfigSetting
                WsmanItem changeBootOrder = WsmanItem.CreateMethodInput("ChangeBootOrder", "CIM_BootConfigSetting");
                WsmanItem return1 = new WsmanItem();
                return1.Xml = _session.Invoke(changeBootOrder.Name, changeBootOrder.ResourceUri, changeBootOrder.Xml, 0);

                if (return1.GetProperty(RETURN_VALUE) != "0")
                {
                    LogMessage(Properties.Resources.REBOOT_BIOS_ERROR, "KVMVUE-RTB2");
                    LogDebug(return1.ToString(), "KVMVUE-RTB3");
                }
                else if (!PowerOnSystemIfS3())
                {
                    LogDebug("Attempt to power on the system failed", "KVMVUE-RTB4");
                    LogMessage(Properties.Resources.REBOOT_BIOS_ERROR, "KVMVUE-RTB5");
                }
                else
                {
                    // get information
                    WsmanItem wsmanItem = new WsmanItem();
                    WsmanItem.Epr epr = new WsmanItem.Epr("AMT_BootSettingData");
                    epr.Selectors.Add(KEY_INSTANCE_ID, ID_BOOT_SETTING_DATA);
                    wsmanItem.Xml = _session.Get(epr.ToString(), 0);

                    // enable the BIOS
                    wsmanItem.SetProperty(BOOTSETTING_BIOSSETUP, "true");
                    wsmanItem.SetProperty(BOOTSETTING_USESOL, "false");
                    wsmanItem.SetProperty(BOOTSETTING_USEIDER, "false");
                    wsmanItem.SetProperty(BOOTSETTING_BOOTMEDIAINDEX, "0");
                    wsmanItem.SetProperty(BOOTSETTING_USEPASSWORDBYPASS, "false");

                    wsmanItem.Xml = _session.Put(epr.ToString(), wsmanItem.Xml, 0);

                    LogDebug(wsmanItem.ToString(), "KVMVUE-RTB6");

                    // enable next single boot action
                    WsmanItem setBootConfigRole = WsmanItem.CreateMethodInput("SetBootConfigRole", "CIM_BootService");
                    WsmanItem changeReturn = new WsmanItem();
                    WsmanItem.Epr epr1 = new WsmanItem.Epr("CIM_BootConfigSetting");
                    epr1.Selectors.Add(KEY_INSTANCE_ID, ID_BOOT_CONFIG_SETTING);
                    setBootConfigRole.SetProperty("BootConfigSetting", epr1);
                    setBootConfigRole.SetProperty("Role", IS_NEXT_SINGLE_USE);
                    changeReturn.Xml = _session.Invoke(setBootConfigRole.Name, setBootConfigRole.ResourceUri, setBootConfigRole.Xml, 0);

                    if (changeReturn.GetProperty(RETURN_VALUE) != "0")
                    {
                        LogMessage(Properties.Resources.REBOOT_BIOS_ERROR, "KVMVUE-RTB7");
                        LogDebug(changeReturn.ToString(), "KVMVUE-RTB8");
                    }
                    else
                    {
                        GracefulReboot(Properties.Settings.Default.LPTimeoutRebootToBIOS);
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage(Properties.Resources.REBOOT_BIOS_ERROR, "KVMVUE-RTB9");
                LogDebug(ex.ToString(), "KVMVUE-RTB10");
            }

            LogDebug("Exiting: Reboot to BIOS", "KVMVUE-RTB11");
        }

        /// <summary>
        /// Reboots the system into Diagnostics
        /// </summary>
        public void RebootToDiagnostics()
        {
            LogDebug("Entering: Reboot To Diagnostics", "KVMVUE-RTD1");

            try
            {
                // reset the boot order via CIM_BootConfigSetting
                WsmanItem changeBootOrder = WsmanItem.CreateMethodInput("ChangeBootOrder", "CIM_BootConfigSetting");
                WsmanItem return1 = new WsmanItem();
                return1.Xml = _session.Invoke(changeBootOrder.Name, changeBootOrder.ResourceUri, changeBootOrder.Xml, 0);

                if (return1.GetProperty(RETURN_VALUE) != "0")
                {
                    LogMessage(Properties.Resources.REBOOT_DIAGNOSTICS_ERROR, "KVMVUE-RTD2");
                    LogDebug(return1.ToString(), "KVMVUE-RTD3");
                }
                else if (!PowerOnSystemIfS3())
                {
                    LogDebug("Attempt to power on the system failed", "KVMVUE-RTD4");
                    LogMessage(Properties.Resources.REBOOT_DIAGNOSTICS_ERROR, "KVMVUE-RTD3");
                }
                else
                {
                    changeBootOrder = WsmanItem.CreateMethodInput("ChangeBootOrder", "CIM_BootConfigSetting");
                    return1 = new WsmanItem();
                    WsmanItem.Epr epr0 = new WsmanItem.Epr("CIM_BootSourceSetting");
                    epr0.Selectors.Add(KEY_INSTANCE_ID, ID_BOOT_DIAGNOSTIC);
                    changeBootOrder.SetProperty("Source", epr0);
                    return1.Xml = _session.Invoke(changeBootOrder.Name, changeBootOrder.ResourceUri, changeBootOrder.Xml, 0);

                    if (return1.GetProperty(RETURN_VALUE) != "0")
                    {
                        LogMessage(Properties.Resources.REBOOT_DIAGNOSTICS_ERROR, "KVMVUE-RTD5");
                        LogDebug(return1.ToString(), "KVMVUE-RTD6");
                    }
                    else
                    {
                        WsmanItem wsmanItem = new WsmanItem();
                        WsmanItem.Epr epr = new WsmanItem.Epr("AMT_BootSettingData");
                        epr.Selectors.Add(KEY_INSTANCE_ID, ID_BOOT_SETTING_DATA);
                        wsmanItem.Xml = _session.Get(epr.ToString(), 0);

                        wsmanItem.SetProperty(BOOTSETTING_BIOSSETUP, "false");
                        wsmanItem.SetProperty(BOOTSETTING_USESOL, "false");
                        wsmanItem.SetProperty(BOOTSETTING_USEIDER, "false");
                        wsmanItem.SetProperty(BOOTSETTING_BOOTMEDIAINDEX, "0");
                        wsmanItem.SetProperty(BOOTSETTING_USEPASSWORDBYPASS, "false");

                        wsmanItem.Xml = _session.Put(epr.ToString(), wsmanItem.Xml, 0);

                        LogDebug(wsmanItem.ToString(), "KVMVUE-RTD7");

                        WsmanItem setBootConfigRole = WsmanItem.CreateMethodInput("SetBootConfigRole", "CIM_BootService");
                        WsmanItem changeReturn = new WsmanItem();
                        WsmanItem.Epr epr1 = new WsmanItem.Epr("CIM_BootConfigSetting");
                        epr1.Selectors.Add(KEY_INSTANCE_ID, ID_BOOT_CONFIG_SETTING);
                        setBootConfigRole.SetProperty("BootConfigSetting", epr1);
                        setBootConfigRole.SetProperty("Role", IS_NEXT_SINGLE_USE);
                        changeReturn.Xml = _session.Invoke(setBootConfigRole.Name, setBootConfigRole.ResourceUri, setBootConfigRole.Xml, 0);

                        if (changeReturn.GetProperty(RETURN_VALUE) != "0")
                        {
                            LogMessage(Properties.Resources.REBOOT_DIAGNOSTICS_ERROR, "KVMVUE-RTD8");
                            LogDebug(changeReturn.ToString(), "KVMVUE-RTD9");
                        }
                        else
                        {
                            GracefulReboot(Properties.Settings.Default.LPTimeoutRebootToDiagnostics);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage(Properties.Resources.REBOOT_DIAGNOSTICS_ERROR, "KVMVUE-RTD10");
                LogDebug(ex.ToString(), "KVMVUE-RTD11");
            }

            LogDebug("Exiting: Reboot to Diagnostics", "KVMVUE-RTD12");
        }

        /// <summary>
        /// Reboots the system with the IDE device
        /// </summary>
        /// <param name="index">CD/DVD device index</param>
        public void RebootWithIDER(string index)
        {
            LogDebug("Entering: Reboot with IDE-R with index: " + index, "KVMVUE-RWI1");

            try
            {
                WsmanItem return1 = new WsmanItem();
                WsmanItem changeBootOrder = WsmanItem.CreateMethodInput("ChangeBootOrder", "CIM_BootConfigSetting");
                return1.Xml = _session.Invoke(changeBootOrder.Name, changeBootOrder.ResourceUri, changeBootOrder.Xml, 0);

                if (return1.GetProperty(RETURN_VALUE) != "0")
                {
                    LogMessage(Properties.Resources.IDER_ERROR, "KVMVUE-RWI2");
                    LogDebug(return1.ToString(), "KVMVUE-RWI3");
                }
                else if (!PowerOnSystemIfS3())
                {
                    LogDebug("Attempt to power on the system failed", "KVMVUE-RWI4");
                    LogMessage(Properties.Resources.IDER_ERROR, "KVMVUE-RWI5");
                }
                else
                {
                    // get information
                    WsmanItem wsmanItem = new WsmanItem();
                    WsmanItem.Epr epr = new WsmanItem.Epr("AMT_BootSettingData");
                    epr.Selectors.Add(KEY_INSTANCE_ID, ID_BOOT_SETTING_DATA);
                    wsmanItem.Xml = _session.Get(epr.ToString(), 0);

                    // enable the IDE-R boot device
                    wsmanItem.SetProperty(BOOTSETTING_BIOSSETUP, "false");
                    wsmanItem.SetProperty(BOOTSETTING_USESOL, "false");
                    wsmanItem.SetProperty(BOOTSETTING_USEIDER, "true");
                    wsmanItem.SetProperty(BOOTSETTING_IDERBOOTDEVICE, index);
                    wsmanItem.SetProperty(BOOTSETTING_BOOTMEDIAINDEX, "0");
                    wsmanItem.SetProperty(BOOTSETTING_USEPASSWORDBYPASS, "false");

                    wsmanItem.Xml = _session.Put(epr.ToString(), wsmanItem.Xml, 0);

                    LogDebug(wsmanItem.ToString(), "KVMVUE-RWI6");

                    // enable next single boot action
                    WsmanItem setBootConfigRole = WsmanItem.CreateMethodInput("SetBootConfigRole", "CIM_BootService");
                    WsmanItem changeReturn = new WsmanItem();
                    WsmanItem.Epr epr1 = new WsmanItem.Epr("CIM_BootConfigSetting");
                    epr1.Selectors.Add(KEY_INSTANCE_ID, ID_BOOT_CONFIG_SETTING);
                    setBootConfigRole.SetProperty("BootConfigSetting", epr1);
                    setBootConfigRole.SetProperty("Role", IS_NEXT_SINGLE_USE);
                    changeReturn.Xml = _session.Invoke(setBootConfigRole.Name, setBootConfigRole.ResourceUri, setBootConfigRole.Xml, 0);

                    if (changeReturn.GetProperty(RETURN_VALUE) != "0")
                    {
                        LogMessage(Properties.Resources.IDER_ERROR, "KVMVUE-RWI7");
                        LogDebug(changeReturn.ToString(), "KVMVUE-RWI8");
                    }
                    else
                    {
                        GracefulReboot(Properties.Settings.Default.LPTimeoutRebootWithIDER);
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage(Properties.Resources.IDER_ERROR, "KVMVUE-RWI9");
                LogDebug(ex.ToString(), "KVMVUE-RWI10");
            }

            LogDebug("Exiting: Reboot with IDE-R", "KVMVUE-RWI11");
        }

        /// <summary>
        /// Disable the RFB.  Called by the background worker.
        /// </summary>
        public void DisableRFB()
        {
            LogDebug("Entering", "KVMVUE-DRF1");

            try
            {
                // get information
                WsmanItem wsmanItem = GetKVMCaps();

                wsmanItem.SetProperty("Is5900PortEnabled", "false");

                // put back our changes
                _session.Put(wsmanItem.ResourceUri, wsmanItem.Xml, 0);
            }
            catch
            {
                if (_worker.IsBusy)
                {
                    _worker.ReportProgress(0, Session.Error);
                }
            }
        }

        /// <summary>
        /// Start the KVM interface
        /// </summary>
        /// <param name="maxNumberOfAttempts">Maximum number of attempts to connect to the operating system</param>
        /// <param name="currentAttempt">Current attempt to connect to the operating system</param>
        public void EnableKVMInterface(int maxNumberOfAttempts, int currentAttempt)
        {
            LogDebug("Entering", "KVMVUE-EKI1");

            LogMessage(Properties.Resources.STATUS_ATTEMPTING_TO_ENABLE_KVM, "KVMVUE-EKV3");

            try
            {
                // check to see if this machine's firmware supports AMT
                string firmware = GetFirmwareVersion();
                Version firmwareVersion;
                bool isSupported = Version.TryParse(firmware, out firmwareVersion)
                    ? firmwareVersion >= new Version(MIN_FIRMWARE_VERSION)
                    : firmware.CompareTo(MIN_FIRMWARE_VERSION) >= 0;
                if (!isSupported)
                {
                    Environment.ExitCode = 1;

                    if (currentAttempt == maxNumberOfAttempts)
                    {
                        LogDebug(string.Format("Reached max number of attempts ({0}) to make a KVM connection", maxNumberOfAttempts), "KVMVUE-EKI2");

                        PostKVMUnsupported();

                        return;
                    }

                    LogDebug(Properties.Resources.KVM_UNSUPPORTED, "KVMVUE-EKI3");

                    return;
                }

                if (!string.IsNullOrEmpty(firmware))
                {
                    LogMessage(string.Format(Properties.Resources.STATUS_AMT_VERSION, firmware), "KVMVUE-EKI4");
                }

                // we will reference some settings instead of doing Properties.Default since static initialization of KVMSettings has not occured
                KVMView.Properties.Settings pd = Properties.Settings.Default;

                // get the sol instance
                WsmanItem solWsmanItem = new WsmanItem();

                // get the redirection instance
                WsmanItem redirectionWsmanItem = new WsmanItem();

                // get the kvm interface instnace
                WsmanItem wsmanItem = new WsmanItem();

                // read in the current kvm configuration
                solWsmanItem.Xml = _session.Get(WsmanItem.Namespaces.LookupNamespace("AMT_RedirectionService"), 0);

                // error check
                if (!solWsmanItem.GetProperty("EnabledState").Equals("32771"))
                {
                    // create the wsman command a command that enables sol redirection services on next reboot
                    redirectionWsmanItem = WsmanItem.CreateMethodInput("RequestStateChange", "AMT_RedirectionService");
                    redirectionWsmanItem.SetProperty("RequestedState", "32771");

                    // execute the wsman command to enable SOL
                    wsmanItem.Xml = _session.Invoke(redirectionWsmanItem.Name, redirectionWsmanItem.ResourceUri, redirectionWsmanItem.Xml, 0);

                    // get the new SOL values
                    solWsmanItem.Xml = _session.Get(WsmanItem.Namespaces.LookupNamespace("AMT_RedirectionService"), 0);
                    LogDebug(solWsmanItem.ToString(), "KVMVUE-EKI5");
                }

                // error check
                if (solWsmanItem.GetProperty("ListenerEnabled").Equals("false"))
                {
                    solWsmanItem.SetProperty("ListenerEnabled", "true");

                    // let the user know why enabling the listener didn't enable the redirection service
                    if (!solWsmanItem.GetProperty("EnabledState").Equals("32771"))
                    {
                        LogMessage(Properties.Resources.IDER_DISABLED, "KVMVUE-EKI6");
                    }
                    else
                    {
                        LogMessage(Properties.Resources.LISTENER_ENABLED, "KVMVUE-EKI7");
                    }

                    // put back our changes
                    wsmanItem.Xml = _session.Put(solWsmanItem.ResourceUri, solWsmanItem.Xml, 0);
                    LogDebug(wsmanItem.ToString(), "KVMVUE-EKI8");
                }

                // read in the kvm configuration
                solWsmanItem.Xml = _session.Get(WsmanItem.Namespaces.LookupNamespace("IPS_KVMRedirectionSettingData"), 0);
                LogDebug(solWsmanItem.ToString(), "KVMVUE-EKI9");

                // error check
                if (solWsmanItem.GetProperty("EnabledByMEBx").Equals("false"))
                {
                    throw new ApplicationException(Properties.Resources.KVM_DISABLED);
                }

                // determine whether to enable the KVM service redirection point
                if (pd.EnableRedirection)
                {
                    LogMessage(Properties.Resources.STATUS_ENABLING_SAP, "KVMVUE-EKI10");

                    // get the kvm redirection instance
                    wsmanItem.Xml = _session.Get(WsmanItem.Namespaces.LookupNamespace("CIM_KVMRedirectionSAP"), 0);
                    LogDebug(wsmanItem.ToString(), "KVMVUE-EKI11");

                    // create the wsman command a command that enables kvm redirection services
                    redirectionWsmanItem = WsmanItem.CreateMethodInput("RequestStateChange", "CIM_KVMRedirectionSAP");
                    redirectionWsmanItem.SetProperty("RequestedState", "2");

                    // execute the wsman command to enable the redirection services SAP
                    wsmanItem.Xml = _session.Invoke(redirectionWsmanItem.Name, redirectionWsmanItem.ResourceUri, redirectionWsmanItem.Xml, 0);
                    LogDebug(wsmanItem.ToString(), "KVMVUE-EKI12");
                }

                // set KVM parameters
                solWsmanItem.SetProperty("DefaultScreen", pd.DefaultScreen.ToString());
                solWsmanItem.SetProperty("SessionTimeout", pd.SessionTimeout.ToString());

                // error check
                if (KVMView.Properties.Settings.Default.UseRFB)
                {
                    // get the current setting so we can turn it back off
                    if (solWsmanItem.GetProperty("Is5900PortEnabled").Equals("false"))
                    {
                        _state = WsmanState.RandomRFBSet;
                    }

                    if (pd.RandomRFB)
                    {
                        pd.RFBPassword = KVMSettings.GenerateRFB();
                    }
                    solWsmanItem.SetProperty("Is5900PortEnabled", "true");
                    solWsmanItem.SetProperty("RFBPassword", pd.RFBPassword);
                }
                else
                {
                    solWsmanItem.SetProperty("Is5900PortEnabled", "false");
                }

                if (solWsmanItem.GetProperty("OptInPolicy").Equals("true") && !pd.OptInPolicy)
                {
                    LogMessage(Properties.Resources.OPT_IN_WARNING, "KVMVUE-EKI13");
                }

                // optin policy
                if (pd.OptInPolicy)
                {
                    solWsmanItem.SetProperty("OptInPolicy", "true");
                    solWsmanItem.SetProperty("OptInPolicyTimeout", pd.OptInPolicyTimeout.ToString());

                    // the redirection point must always have the optin on in order to get optin
                    // from users.
                    wsmanItem.SetProperty("OptInPolicy", "true");
                }
                else
                {
                    solWsmanItem.SetProperty("OptInPolicy", "false");
                }

                LogMessage(Properties.Resources.STATUS_APPLYING_KVM_SETTINGS, "KVMVUE-EKI14");

                // put back our changes
                wsmanItem.Xml = _session.Put(solWsmanItem.ResourceUri, solWsmanItem.Xml, 0);
                LogDebug(wsmanItem.ToString(), "KVMVUE-EKI15");

                // determine if there is a wireless link available and set the value
                LinkPreference existingLinkPreference = QueryLinkPreference();
                LinkPreference newLinkPreference = KVMSettings.GetLinkPreference(Properties.Settings.Default.LinkPreference);

                Properties.Settings.Default.WirelessLinkAvailable = !(existingLinkPreference == LinkPreference.None);
                Properties.Settings.Default.LinkPreference = (uint)existingLinkPreference;

                // then set the link preference if link is available and different from existing
                if (LinkPreference.None != newLinkPreference &&
                    existingLinkPreference != newLinkPreference)
                {
                    SetLinkPreference(newLinkPreference, Properties.Settings.Default.LPTimeoutMax);
                }

                // verify that the KVM is enabled
                if (SettingsHelper.GetLogLevel() == LogLevel.INFO)
                {
                    solWsmanItem.Xml = _session.Get(WsmanItem.Namespaces.LookupNamespace("IPS_KVMRedirectionSettingData"), 0);
                    LogDebug(solWsmanItem.ToString(), "KVMVUE-EKI16");
                }
            }
            catch (Exception ex)
            {
                LogDebug(ex.Message + Environment.NewLine, "KVMVUE-EKI17");
                LogDebug(ex.StackTrace, "KVMVUE-EKI18");

                // get the error response
                if (!_session.Error.Equals(string.Empty))
                {
                    WsmanItem error = new WsmanItem(_session.Error);
                    LogDebug(error.ToString(), "KVMVUE-EKI19");
                }

                Environment.ExitCode = 1;

                if (currentAttempt == maxNumberOfAttempts)
                {
                    LogDebug(string.Format("Reached max number of attempts ({0}) to make a KVM connection", maxNumberOfAttempts), "KVMVUE-EKI20");

                    PostUnableToConnect();                 
                }
                else
                {
                    LogDebug(string.Format(Properties.Resources.STATUS_UNABLE_TO_CONNECT, Properties.Settings.Default.Host), "KVMVUE-EKI21");
                }
            }
            LogDebug("Exiting with exit code = " + Environment.ExitCode, "KVMVUE-EKI22");
        }
        
        /// <summary>
        /// Enable the KVM interface. 
        /// </summary>
        public void EnableKVM()
        {
            LogDebug("Entering: Enable KVM", "KVMVUE-EKV1");

            if(!SystemWakeUp())
            {
                PostUnableToConnect();
                
                Environment.ExitCode = 1;

                LogDebug("Exiting with exit code = " + Environment.ExitCode, "KVMVUE-EKV2");

                return;
            }

            int tryKVMPeriodInSeconds = 10;
            int maxNumberOfAttempts = 3;
            int currentAttempt = 1;

            // handle service retry attempts
            while (true)
            {
                Environment.ExitCode = 0;
                EnableKVMInterface(maxNumberOfAttempts, currentAttempt);

                if (Environment.ExitCode == 0)
                {
                    LogDebug("Enable KVM was successful", "KVMVUE-EKV3");
                    break;
                }

                // poll maxNum times
                if (currentAttempt == maxNumberOfAttempts)
                {
                    break;
                }

                currentAttempt++;
                
                LogDebug(String.Format("Pausing {0} seconds...", tryKVMPeriodInSeconds), "KVMVUE-EKV4");
                Thread.Sleep(tryKVMPeriodInSeconds * 1000);
            }

            LogDebug("Exiting: Enable KVM with exit code = " + Environment.ExitCode, "KVMVUE-EKV5");
        }

        /// <summary>
        /// Display an error message if the firmware does not support KVM
        /// </summary>
        private void PostKVMUnsupported()
        {
            string message = string.Format(Properties.Resources.KVM_UNSUPPORTED);
            LogMessage(message, "KVMVUE-PKU1");

            // post message indicating that this system doesn't support KVM
            MessageBox.Show(message,
                Application.ProductName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Display an error message if the script can not connect to the host.
        /// </summary>
        private void PostUnableToConnect()
        {
            string message = string.Format(Properties.Resources.STATUS_UNABLE_TO_CONNECT, Properties.Settings.Default.Host);
            LogMessage(message, "KVMVUE-PUC1");

            MessageBox.Show(message,
                Application.ProductName,
                MessageBoxButtons.OK,
                MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Get the current link preference
        /// </summary>
        /// <returns>Returns existing link preference, or LinkPreference.None if no link exists</returns>
        public LinkPreference QueryLinkPreference()
        {
            WsmanItem wsmanItem = new WsmanItem();

            // get all of the instances of AMT_EthernetPortSettings
            WSManAutomation.IWSManEnumerator enumerator = (WSManAutomation.IWSManEnumerator) _session.Enumerate(WsmanItem.Namespaces.LookupNamespace("AMT_EthernetPortSettings"), null, null, 0);

            LogDebug("Entering", "KVMVUE-QLP1");

            // loop thru them all until we find the wireless one
            while (!enumerator.AtEndOfStream)
            {
                // read in the xml
                wsmanItem.Xml = enumerator.ReadItem();

                // error check
                if (wsmanItem.GetProperty(KEY_INSTANCE_ID).Equals(ID_WIRELESS_PORT))
                {
                    // returned what we were looking for
                    return KVMSettings.GetLinkPreference(wsmanItem.GetProperty("LinkPreference"));
                }
            }

            // if we get here then we did not find the wireless port
            return LinkPreference.None;
        }

        /// <summary>
        /// Sets the Intel(r) AMT Ethernet Port Settings 1 LinkPreference property.
        /// </summary>
        /// <param name="linkPreference">AMT or ME</param>
        /// <param name="timeout">The time in seconds for which to maintain the specified LinkPreference. Value should be 0-3600 where
        /// 0 resets the LinkPreference to its default</param>
        /// <returns>true if the link preference was set</returns>
        public bool SetLinkPreference(LinkPreference linkPreference, uint timeout)
        {
            // assume ok
            bool bRet = true;

            LogDebug(string.Format("Entering with current link preference of [{0}] and requested of [{1}]", Properties.Settings.Default.LinkPreference, (uint)linkPreference), "KVMVUE-SLP1");

            // only set the link preference if a wireless link exists and the requested value differs from the current one
            if (Properties.Settings.Default.WirelessLinkAvailable && (uint)linkPreference != Properties.Settings.Default.LinkPreference)
            {
                try
                {
                    // generate the WSManInstance
                    WsmanItem.Epr epr = new WsmanItem.Epr("AMT_EthernetPortSettings");
                    WsmanItem wsmanItem = WsmanItem.CreateMethodInput("SetLinkPreference", epr.ResourceUri);
                    WsmanItem returnItem = new WsmanItem();

                    IWSManResourceLocator resourceLocator = (IWSManResourceLocator)_wsman.CreateResourceLocator(epr.ResourceUri);
                    resourceLocator.AddSelector(KEY_INSTANCE_ID, ID_WIRELESS_PORT);

                    // update the input with our custom modifications
                    wsmanItem.SetProperty("LinkPreference", ((uint)linkPreference).ToString());
                    wsmanItem.SetProperty("Timeout", timeout.ToString());

                    returnItem.Xml = _session.Invoke(wsmanItem.Name, resourceLocator, wsmanItem.Xml, 0);

                    // error check
                    if (returnItem.GetProperty(RETURN_VALUE) != "0")
                    {
                        bRet = false;
                        LogDebug(returnItem.ToString(), "KVMVUE-SLP2");
                    }
                    else
                    {
                        // save the new link preference in our settings so that we know what the current value is
                        KVMView.Properties.Settings.Default.LinkPreference = (uint)linkPreference;

                        LogDebug("Set link preference to: " + Properties.Settings.Default.LinkPreference, "KVMVUE-SLP3");
                    }
                }
                catch (Exception ex)
                {
                    bRet = false;
                    LogDebug(ex.ToString(), "KVMVUE-SLP4");
                }
            }
            else
            {
                LogDebug("Not setting link preference because either wireless link not available or specified link preference is already set", "KVMVUE-SLP5");
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Get the KVM capabilites
        /// </summary>
        /// <returns>KVM capabilities as a WsmanItem</returns>
        private WsmanItem GetKVMCaps()
        {
            WsmanItem wsmanItem = new WsmanItem();

			wsmanItem.Xml = _session.Get(URI_KVM_REDIRECTION_SETTING_DATA, 0);

            return wsmanItem;
        }

        /// <summary>
        /// Copies the context information to the new instance
        /// </summary>
        /// <param name="config">target wsmanconfig instance</param>
        public void CopyTo(WsmanConfig config)
        {
            config.Wsman = Wsman;
            config.Session = Session;
            config.State = State;
            config.Worker = Worker;
        }

        /// <summary>
        /// Create a new user state
        /// </summary>
        /// <param name="state">wsman state</param>
        /// <returns>new wsman instance as a WsmanConfig</returns>
        public WsmanConfig CreateUserState(WsmanState state)
        {
            WsmanConfig wsmanConfig = new WsmanConfig();

            CopyTo(wsmanConfig);
            wsmanConfig._state = state;

            return wsmanConfig;
        }

        /// <summary>
        /// Gets the log file
        /// </summary>
        public static string LogFile
        {
            get
            {
                return KVMSettings.LogFile;
            }
        }
    }
}
