using System;
using System.Collections.Generic;
using System.Management;
using System.Management.Automation;
using System.Security;
using System.Security.Principal;
using System.Threading;
using System.Xml;

using Intel.Management.Wsman;
using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;

using Torritix.AMTPlugin.Data.Settings.Connection;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Execution.AMTUtils;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Utils.Scheduler;

namespace Torritix.AMTPlugin.Execution.Executor
{
    internal partial class TaskExecutor :
        ITaskExecutor
    {
        /// <summary>
        /// Verifies all the attributes against the current BIOSElements
        /// </summary> 
        /// <param name="connection">Connection</param>
        /// <param name="configuration">ConfigureBIOS</param>
        /// <param name="taskResults">TaskResults</param>
        private static void VerifyBIOSAttributes(Connection connection, ConfigureBIOS configuration, TaskResults taskResults)
        {
            // Verifies each requested BIOS attribute against the pending value the firmware
            // reports. It only ever sets the result code; attributes the firmware does not list
            // are skipped without affecting the result.
            Log.write(LogLevel.DEBUG, "EXECUT-VBA1: Entering ");
            ICollection<BIOSAttribute> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
            // A null list means enumeration gave nothing, so no attribute is checked and
            // taskResults keeps whatever code it already had.
            if (biosAttributes == null)
            {
                Log.write(LogLevel.DEBUG, "EXECUT-VBA2: BIOS Attributes list is empty");
                return;
            }

            BIOSElements biosSavedValues;

            // Each requested attribute is looked up by name, ignoring case. The first match in the
            // enumerated list wins.
            foreach (BIOSAttribute biosAttribute in configuration.ColBIOSAttributes)
            {
                biosSavedValues = GetBIOSAttributeProperties(biosAttributes, biosAttribute.AttributeName);
                if (biosSavedValues != null)
                {
                    // A non-empty pending value means the firmware queued a change; the requested
                    // value must match it, ignoring case. For example, a pending "Enabled" passes
                    // for a requested "enabled".
                    if (!string.IsNullOrEmpty(biosSavedValues.PendingValues))
                    {
                        if (biosSavedValues.PendingValues.ToLower().Equals(biosAttribute.AttributeValue.ToLower()))
                        {
                            Log.write(LogLevel.DEBUG, "EXECUT-VBA3: Verification SUCCEEDED for BIOS attribute: {0} = {1}", biosAttribute.AttributeName, biosAttribute.AttributeValue);
                        }
                        else
                        {
                            // A mismatch marks the whole task as failed, and later attributes are
                            // still checked and logged.
                            taskResults.ResultCode = TaskResultCode.FAILURE;
                            taskResults.ResultDescription = Properties.ResultDescription.Default.BIOS_VERIFICATION_FAILURE;

                            Log.write(LogLevel.DEBUG, "EXECUT-VBA4: Verification FAILED for BIOS attribute: {0} | Requested: {1} | Pending: {2}",
                                biosAttribute.AttributeName, biosAttribute.AttributeValue, biosSavedValues.PendingValues == string.Empty ? "<null>" : biosSavedValues.PendingValues);

                        }
                    }
                    else
                    {
                        // An empty pending value sets the code to SUCCESS, unless an earlier
                        // attribute failed, and only logs that the attribute could not be set.
                        if (taskResults.ResultCode != TaskResultCode.FAILURE)
                            taskResults.ResultCode = TaskResultCode.SUCCESS;
                        Log.write(LogLevel.DEBUG, "EXECUT-VBA5: Unable to set BIOS Attribute: {0} | Requested: {1}", biosAttribute.AttributeName, biosAttribute.AttributeValue);
                    }
                }
            }
            Log.write(LogLevel.DEBUG, "EXECUT-VBA6: Exiting with result code: " + taskResults.ResultCode);
        }

        /// <summary>
        /// Get the specified attribute property values
        /// </summary>
        /// <param name="biosAttributes">bios collection</param>
        /// <param name="attributeName">name of the attribute</param>
        /// <returns>attribute property</returns>
        private static BIOSElements GetBIOSAttributeProperties(ICollection<BIOSAttribute> biosAttributes, string attributeName)
        {
            try
            {
                // Returns the BiosElementsValues of the first attribute whose name matches,
                // ignoring case, or null when none matches. An empty collection also gives null.
                foreach (BIOSAttribute attr in biosAttributes)
                {
                    if (attr.AttributeName.ToLower().Equals(attributeName.ToLower()))
                    {
                        BIOSElements biosElements = attr.BiosElementsValues;
                        return biosElements;
                    }
                }
                return null;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// Get the specified Variable values
        /// </summary>
        /// <param name="biosAttributes"></param>
        /// <param name="attributeName"></param>
        /// <returns>Attribute values</returns>
        private static BIOSElements GetBIOSAttributePropertyValue(ICollection<BIOSAttribute> biosAttributes, string attributeName, string propertyName)
        {
            // propertyName does not take part in the lookup; the whole BIOSElements for the
            // attribute is returned, or null.
            BIOSElements biosAttribute = GetBIOSAttributeProperties(biosAttributes, attributeName);

            if (biosAttribute != null)
                return biosAttribute;
            else
                return null;
        }

        /// <summary>
        /// Deserialize the xml string to BIOSElements
        /// </summary>
        /// <param name="xmlValue">xml string</param>
        private static BIOSElements DeserializeObject(string xmlValue)
        {
            // Builds a BIOSElements from one serialized instance. Fields whose elements are
            // missing keep the defaults of a new BIOSElements.
            BIOSElements biosElements = new BIOSElements();

            XmlDocument doc = new XmlDocument();
            // With no resolver, external entities and DTDs referenced by the XML are not fetched
            // while loading.
            doc.XmlResolver = null;
            // LoadXml is outside the try, so malformed XML throws to the caller instead of
            // returning a partly filled object.
            doc.LoadXml(xmlValue);
            XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);

            try
            {
                // The namespace of the first child node's prefix is registered so the root can be
                // selected by its prefixed name.
                nsmgr.AddNamespace(doc.ChildNodes[0].Prefix, doc.DocumentElement.GetNamespaceOfPrefix(doc.ChildNodes[0].Prefix));
                XmlNode root = doc.SelectSingleNode(doc.ChildNodes[0].Name, nsmgr);

                if (root != null)
                {
                    // Deserialing the xml string
                    for (int i = 0; i < root.ChildNodes.Count; i++)
                    {
                        // Child names are expected as "prefix:LocalName" and matched on the part
                        // after the colon. An unprefixed name has no second part, so the index
                        // throws. The catch below then logs it, and the remaining children are
                        // skipped.
                        string[] values = root.ChildNodes[i].Name.Split(':');
                        switch (values[1])
                        {
                            case BIOS_ATTRIBUTE_NAME:
                                biosElements.AttributeName = root.ChildNodes[i].InnerText;
                                break;
                            case BIOS_CURRENT_VALUE:
                                biosElements.CurrentValue = root.ChildNodes[i].InnerText;
                                break;
                            case "DefaultValue":
                                biosElements.DefaultValue = root.ChildNodes[i].InnerText;
                                break;
                            case KEY_INSTANCE_ID:
                                biosElements.InstanceID = root.ChildNodes[i].InnerText;
                                break;
                            case "IsReadOnly":
                                biosElements.IsreadOnly = root.ChildNodes[i].InnerText;
                                break;
                            case "LowerBound":
                                biosElements.LowerBound = root.ChildNodes[i].InnerText;
                                break;
                            case "UpperBound":
                                biosElements.UpperBound = root.ChildNodes[i].InnerText;
                                break;
                            case "ScalarIncrement":
                                biosElements.ScalarIncrement = root.ChildNodes[i].InnerText;
                                break;
                            case BIOS_IS_SET:
                                biosElements.IsSet = root.ChildNodes[i].InnerText;
                                break;
                            case "MaxLength":
                                biosElements.MaxLength = root.ChildNodes[i].InnerText;
                                break;
                            case "MinLength":
                                biosElements.MinLength = root.ChildNodes[i].InnerText;
                                break;
                            case "PasswordEncodign":
                                biosElements.PasswordEncodign = root.ChildNodes[i].InnerText;
                                break;
                            // PossibleValues collects every repeated element in document order.
                            // For every other field a repeated element overwrites the earlier one,
                            // so the last one wins.
                            case "PossibleValues":
                                biosElements.PossibleValues.Add(root.ChildNodes[i].InnerText);
                                break;
                            case BIOS_PENDING_VALUE:
                                biosElements.PendingValues = root.ChildNodes[i].InnerText;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors inside the loop are only logged, and the fields filled before the error
                // are still returned.
                Log.write(LogLevel.DEBUG, "EXECUT-DSO1: Error occured {0}" + exception.Message);
            }
            return biosElements;
        }

        /// <summary>
        /// Does a Trust realtionship Exist for the SystemPassword
        /// </summary>
        /// <param name="biosAttributes">BIOS attributes</param>
        /// <returns>result</returns>
        private static bool DoesTrustRelationshipExist(ICollection<BIOSAttribute> biosAttributes)
        {
            // Returns true when neither the admin nor the system password is set. The IsSet text
            // must equal "false" exactly, so "False" counts as set.
            bool result = false;

            // Each lookup returns null when the attribute is absent, so the member access then
            // throws NullReferenceException to the caller.
            result = ((GetBIOSAttributePropertyValue(biosAttributes, BIOS_ADMIN_PASSWORD, BIOS_IS_SET).IsSet == "false") &&
                      (GetBIOSAttributePropertyValue(biosAttributes, BIOS_SYSTEM_PASSWORD, BIOS_IS_SET).IsSet == "false"));

            // When a password is set, the result depends only on whether the configuration
            // attribute's current value is a non-empty string.
            if (!result)
            {
                // Get Current Value 
                object biosConfiguration = GetBIOSAttributePropertyValue(biosAttributes, BIOS_CONFIGURATIONS, BIOS_CURRENT_VALUE).CurrentValue;
                if (biosConfiguration != null)
                {
                    result = (biosConfiguration.ToString() != string.Empty);
                }
            }
            return result;
        }

        public TaskResults ManagePower(Connection connection, SystemInfo systemInfo, ManagePower command)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-MPR1: Entering ManagePower with connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString() + Log.STR_DELIM + "command: " + command.ToString());

            // Starts as SUCCESS; the power helpers overwrite the code only on the failure paths
            // they detect, and their bool results are not used here.
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);

            IWSManClient wsmanClient = GetWsManClient(connection);
            // Without a WS-Management client no power command is attempted and the task reports
            // CLIENT_UNAVAILABLE.
            if (wsmanClient != null)
            {
                switch (command.PowerCommand)
                {
                    case PowerCommand.AMTPowerDown:
                        AMTPowerOffWithIntermediateAMTPowerOn(wsmanClient, connection, taskResults);
                        break;
                    case PowerCommand.AMTPowerUp:
                        AMTPowerOn(wsmanClient, connection, taskResults);
                        break;
                    case PowerCommand.GracefulShutdown:
                        // The power commands pass true, so the OS shutdown prompt may be shown and
                        // the firmware graceful path may be tried.
                        GracefulShutdown(wsmanClient, connection, taskResults, true);
                        break;
                    case PowerCommand.GracefulReboot:
                        GracefulReboot(wsmanClient, connection, taskResults, true);
                        break;
                    default:
                        taskResults.ResultCode = TaskResultCode.FAILURE;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.BAD_CONFIGURATION;
                        Log.write(LogLevel.ERROR, "EXECUT-MPR2: Undefined power command: " + command.PowerCommand);
                        break;
                }
            }
            else
            {
                // This is distinct from FAILURE so callers can tell an unreachable client from a
                // failed operation.
                taskResults.ResultCode = TaskResultCode.CLIENT_UNAVAILABLE;
                taskResults.ResultDescription = Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.DEBUG, "EXECUT-MPR3: Exiting ManagePower with taskResults : " + taskResults.ToString());

            return taskResults;
        }

        /// <summary>
        /// Determine whether to attempt the AMT GracfulShutdown operation or whether we assume that it will fail (for firmware version 5.0)
        /// and instead jump directly to a AMT 'MasterBusResetGraceful' operation
        /// </summary>
        /// <param name="wsmanClient">WS-Management client</param>
        /// <returns>true: yes; false: no</returns>
        private static bool IsAMTGracefulShutdownSupported(IWSManClient wsmanClient)
        {
            // AMT graceful shutdown is used only when the firmware version is known and at least
            // 9.0. An empty or null version counts as unsupported.
            bool isSupported = false;

            string firmwareVersion = GetFwVersion(wsmanClient);

            Log.write(LogLevel.DEBUG, "EXECUT-IGS1: firmwareVersion = " + firmwareVersion);
            if (!string.IsNullOrEmpty(firmwareVersion) && IsFirmwareVersionAtLeast(firmwareVersion, "9.0"))
            {
                Log.write(LogLevel.DEBUG, "EXECUT-IGS2: : System supports the AMT graceful shutdown operation");
                isSupported = true;
            }
            else
            {
                Log.write(LogLevel.DEBUG, "EXECUT-IGS3: System does not appear to support the AMT graceful shutdown operation");
            }

            return isSupported;
        }

        /// <summary>
        /// Determine whether to attempt the AMT GracfulReboot operation or whether we assume that it will fail (for firmware version 5.0)
        /// and instead jump directly to a power cycle (i.e., power off, then power on)
        /// </summary>
        /// <param name="wsmanClient">WS-Management client</param>
        /// <returns>true: yes; false: no</returns>
        private static bool IsAMTGracefulRebootSupported(IWSManClient wsmanClient)
        {
            // This uses the same 9.0 threshold and empty-version rule as the graceful shutdown
            // check.
            bool isSupported = false;

            string firmwareVersion = GetFwVersion(wsmanClient);

            Log.write(LogLevel.DEBUG, "EXECUT-IRS1: firmwareVersion = " + firmwareVersion);
            if (!string.IsNullOrEmpty(firmwareVersion) && IsFirmwareVersionAtLeast(firmwareVersion, "9.0"))
            {
                Log.write(LogLevel.DEBUG, "EXECUT-IRS2: System supports the AMT graceful reboot operation");
                isSupported = true;
            }
            else
            {
                Log.write(LogLevel.DEBUG, "EXECUT-IRS3: System does not appear to support the AMT graceful reboot operation");
            }

            return isSupported;
        }

        /// <summary>
        /// Compare a firmware version against a minimum version, numerically where possible
        /// </summary>
        /// <param name="firmwareVersion">firmware version</param>
        /// <param name="minimumVersion">minimum version</param>
        /// <returns>true if the firmware version is at least the minimum version</returns>
        private static bool IsFirmwareVersionAtLeast(string firmwareVersion, string minimumVersion)
        {
            Version version;
            // Version.TryParse needs two to four numeric parts. For example, "11.8.50" parses, and
            // 11.8.50 >= 9.0 gives true.
            if (Version.TryParse(firmwareVersion, out version))
                return version >= new Version(minimumVersion);
            // Otherwise the raw strings are compared culture-sensitively, character by character.
            // For example, "11" does not parse, and "11".CompareTo("9.0") is negative because '1'
            // sorts before '9', so it gives false.
            return firmwareVersion.CompareTo(minimumVersion) >= 0;
        }

        /// <summary>
        /// Determine the current power state of a Host
        /// </summary>
        /// <param name="wsmanClient">WS-Management client</param>
        /// <returns>current power state</returns>
        private static PowerState GetPowerState(IWSManClient wsmanClient)
        {
            // Any failure to reach the host or the service, or to read its PowerState, yields
            // Unknown rather than an exception.
            PowerState powerState = PowerState.Unknown;

            CimReference systemReference = AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);
            if (systemReference != null)
            {
                CIM_AssociatedPowerManagementService associatedPowerManagementService = (CIM_AssociatedPowerManagementService)AssociationTraversalTypedUtils.GetAssociation(wsmanClient, systemReference, typeof(CIM_AssociatedPowerManagementService));

                if (associatedPowerManagementService != null)
                {
                    try
                    {
                        if (associatedPowerManagementService.PowerStateExist)
                        {
                            // The raw numeric PowerState is cast to the enum even if it has no
                            // named member.
                            powerState = (PowerState)Enum.ToObject(typeof(PowerState), associatedPowerManagementService.PowerState);
                        }
                    }
                    catch
                    {
                        powerState = PowerState.Unknown;
                    }
                }
                else
                {
                    Log.write(LogLevel.ERROR, "EXECUT-GPS1: Error accessing power management service for host: " + wsmanClient.Connection.Host);
                }
            }
            else
            {
                Log.write(LogLevel.ERROR, "EXECUT-GPS2: Error accessing power state service for host: " + wsmanClient.Connection.Host);
            }

            return powerState;
        }

        /// <summary>
        /// Initiate a change to a requested power state
        /// </summary>
        /// <param name="wsmanClient">WS-Management client</param>
        /// <param name="powerState">requested power state</param>
        /// <param name="taskResults">task results output</param>
        /// <returns>true if the power state change was successfully executed; false if an error occurred</returns>
        private static bool ChangePowerState(IWSManClient wsmanClient, PowerState powerState, TaskResults taskResults)
        {
            bool retVal = false;

            // The logged current state costs a separate round trip to the host before the change
            // request is sent.
            Log.write(LogLevel.DEBUG, "EXECUT-CPS1: Entering ChangePowerState with current state of [{0}] and requested state of [{1}]", GetPowerState(wsmanClient), powerState);

            CimReference systemReference = AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);
            if (systemReference != null)
            {
                CIM_PowerManagementService powerManagementService = (CIM_PowerManagementService)AssociationTraversalTypedUtils.GetAssociated(wsmanClient, systemReference, typeof(CIM_PowerManagementService), typeof(CIM_HostedService));

                if (powerManagementService != null)
                {
                    CimReference systemRef = null;
                    // A return value of 0 is the only one treated as success. Any other value is
                    // logged and marks the task as failed.
                    uint returnValue = powerManagementService.RequestPowerStateChange((ushort)powerState, systemReference, null, null, out systemRef);
                    if (returnValue == 0)
                    {
                        retVal = true;
                        Log.write(LogLevel.DEBUG, "EXECUT-CPS2: Power state change (to {0}) SUCCESSFUL", powerState);
                    }
                    else
                    {
                        taskResults.ResultCode = TaskResultCode.FAILURE;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.POWER_STATE_CHANGE_ERROR;
                        Log.write(LogLevel.ERROR, "EXECUT-CPS3: RequestPowerStateChange returned error code: {0}", returnValue);
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.FAILURE;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.POWER_STATE_CHANGE_ERROR;
                    Log.write(LogLevel.ERROR, "EXECUT-CPS4: Error accessing power state change service for host: {0}", wsmanClient.Connection.Host);
                }
            }
            else
            {
                // Failing to discover the managed host is reported as a lost connection, not as a
                // power error.
                taskResults.ResultCode = TaskResultCode.FAILURE;
                taskResults.ResultDescription = Properties.ResultDescription.Default.LOST_CONNECTION;
                Log.write(LogLevel.ERROR, "EXECUT-CPS5: Connection to client system lost for host: {0}", wsmanClient.Connection.Host);
            }

            return retVal;
        }

        /// <summary>
        /// Wait for a system to transition to the PowerOn state
        /// </summary>
        /// <param name="iwsmanClient">WS-Management connection</param>
        /// <returns>true if the system transitioned to the PowerOn state within the timeout period; false otherwise</returns>
        private static bool WaitForPowerOn(IWsmanConnection iwsmanClient)
        {
            // Polls until the system reports PowerOn or the timeout passes. Both periods come from
            // settings in seconds.
            bool retVal = false;

            PowerState currentPowerState;
            int sleepPeriodPerAttemptInSec = Properties.Settings.Default.WaitForPowerOnSleepPeriodPerAttempt;
            int sleepPeriodPerAttemptInMsec = sleepPeriodPerAttemptInSec * 1000;
            int timeoutPeriodInSec = Properties.Settings.Default.WaitForPowerOnTimeoutPeriod;
            TimeSpan timeoutPeriod = TimeSpan.FromSeconds(timeoutPeriodInSec);

            Log.write(LogLevel.INFO, "EXECUT-WFP1: Verifying that the system enters the PowerOn state...");
            Log.write(LogLevel.DEBUG, "EXECUT-WFP2: Max polling time period is {0} seconds", timeoutPeriodInSec);
            DateTime startTime = DateTime.Now;

            do
            {
                Log.write(LogLevel.INFO, "EXECUT-WFP3: Pausing for {0} seconds...", sleepPeriodPerAttemptInSec);

                // It sleeps before every query, including the first, so a system that is already
                // on is still reported only after one sleep period.
                Thread.Sleep(sleepPeriodPerAttemptInMsec);

                try
                {
                    // A query that throws counts as not yet on, because the host may be
                    // unreachable while it is waking.
                    currentPowerState = GetSystemPowerState(iwsmanClient);
                    if (currentPowerState == PowerState.PowerOn)
                    {
                        Log.write(LogLevel.INFO, "EXECUT-WFP4: System is now in the PowerOn state");
                        retVal = true;
                        return retVal;
                    }
                }
                catch (Exception exception)
                {
                    Log.write(LogLevel.DEBUG, "EXECUT-WFP5: GetSystemPowerState threw an exception = {0}; continue checking the power state...", exception.Message);
                }

            } while ((DateTime.Now - startTime) <= timeoutPeriod);

            Log.write(LogLevel.INFO, "EXECUT-WFP6: Exceeded max polling time period of {0} seconds; system failed to transition to the PowerOn state in a timely fashion: returning false", timeoutPeriodInSec);

            return retVal;
        }

        /// <summary>
        /// Perform the equivalent of a AMT 'PowerOff' operation
        /// </summary>
        /// <param name="wsmanClient">WS-Management client</param>
        /// <param name="connection">connection configuration information</param>
        /// <param name="taskResults">task results output</param>
        /// <returns></returns>
        private static bool AMTPowerOff(IWSManClient wsmanClient, Connection connection, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-APO1:: Issuing AMTPowerOff command...");

            // Each power helper opens its own IWsmanConnection from the connection settings,
            // separate from wsmanClient.
            IWsmanConnection iwsmanClient = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);

            PowerState currentPowerState = GetSystemPowerState(iwsmanClient);
            Log.write(LogLevel.DEBUG, "EXECUT-APO2: Current Power State = " + currentPowerState);

            // A system that is already off, soft or hard, counts as success without sending any
            // command.
            if ((currentPowerState == PowerState.PowerOffSoft) || (currentPowerState == PowerState.PowerOffHard))
            {
                Log.write(LogLevel.DEBUG, "EXECUT-APO3: Current power state is {0}, so no powering off needs to be attempted; doing nothing", currentPowerState);
                return true;
            }
            else
            {
                return ChangeSystemPowerState(iwsmanClient, PowerState.PowerOffSoft, taskResults);
            }
        }

        /// <summary>
        /// Implementation of the AMT PowerOff action via AMT client/library-based calls, but with an intermediate PowerOn operation if 
        /// the system is currently suspended
        /// </summary>
        /// <param name="wsmanClient">WS-Management client</param>
        /// <param name="connection">connection configuration information</param>
        /// <param name="taskResults">task results output</param>
        /// <returns></returns>
        private static bool AMTPowerOffWithIntermediateAMTPowerOn(IWSManClient wsmanClient, Connection connection, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-APP1: Issuing AMTPowerOff command, after first powering up system (if needed)...");

            IWsmanConnection iwsmanClient = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);

            PowerState currentPowerState = GetSystemPowerState(iwsmanClient);
            Log.write(LogLevel.DEBUG, "EXECUT-APP2: Current Power State = " + currentPowerState);

            // If the system is currently suspended, then power it on first so that it's in a state where the power off operation can be applied
            if ((currentPowerState == PowerState.SleepDeep) || (currentPowerState == PowerState.Hibernate))
            {
                if (!AMTPowerOnPlusPollAndWait(iwsmanClient, currentPowerState, taskResults))
                {
                    Log.write(LogLevel.DEBUG, "EXECUT-APP3: AMTPowerOnPlusPollAndWait method failed");
                    return false;
                }
            }

            //  Now that the system is powered on, we can do the power off operation 
            if ((currentPowerState == PowerState.PowerOffSoft) || (currentPowerState == PowerState.PowerOffHard))
            {
                Log.write(LogLevel.DEBUG, "EXECUT-APP4: Current power state is {0}, so no powering off needs to be attempted; doing nothing", currentPowerState);
                return true;
            }
            else
            {
                return ChangeSystemPowerState(iwsmanClient, PowerState.PowerOffSoft, taskResults);
            }
        }

        /// <summary>
        /// Perform the equivalent of a AMT 'PowerOn' operation
        /// </summary>
        /// <param name="wsmanClient">WS-Management client</param>
        /// <param name="connection">connection configuration information</param>
        /// <param name="taskResults">task results output</param>
        /// <returns></returns>
        private static bool AMTPowerOn(IWSManClient wsmanClient, Connection connection, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-APN1: Issuing AMTPowerOn command...");
            IWsmanConnection iwsmanClient = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);

            // The PowerOn request is sent whatever the current state is, with no polling.
            return ChangeSystemPowerState(iwsmanClient, PowerState.PowerOn, taskResults);
        }

        /// <summary>
        /// Perform the 'AMT PowerOn' action, polling to verify that the system transitions to the PowerOn state, 
        /// and if the system had an original power state of Hibernate, then wait for a period of time to allow the OS to resume
        /// </summary>
        /// <param name="iwsmanClient">WS-Management client</param>
        /// <param name="powerState">current power state of system</param>
        /// <param name="taskResults">task results output</param>
        /// <returns>true if the operation succesfully completed; false if an timeout occurred</returns>
        private static bool AMTPowerOnPlusPollAndWait(IWsmanConnection iwsmanClient, PowerState powerState, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-APW1: : Issuing AMTPowerOn command...");

            // The request's own result is not checked; the polling below alone decides success.
            ChangeSystemPowerState(iwsmanClient, PowerState.PowerOn, taskResults);

            if (!WaitForPowerOn(iwsmanClient))
            {
                // A timeout marks the task as failed here, so callers only need to return false.
                taskResults.ResultCode = TaskResultCode.FAILURE;
                taskResults.ResultDescription = Properties.ResultDescription.Default.TRANSITION_TO_POWERON_STATE_ERROR;
                Log.write(LogLevel.ERROR, "EXECUT-APW2: System failed to transition to the PowerOn state in a timely fashion");
                return false;
            }

            // If the system was hibernated, wait for a certain period of time to allow the OS to resume
            if (powerState == PowerState.Hibernate)
            {
                int sleepPeriodInSec = Properties.Settings.Default.WaitForResumeSleepPeriod;
                Log.write(LogLevel.DEBUG, "EXECUT-APW4: Waiting for {0} seconds to allow OS to resume...", sleepPeriodInSec);
                Thread.Sleep(sleepPeriodInSec * 1000);
            }

            return true;
        }

        /// <summary>
        /// Perform the equivalent of an AMT 'GracefulShutdown' operation
        /// </summary>
        /// <param name="wsmanClient">WS-Management client</param>
        /// <param name="connection">connection configuration information</param>
        /// <param name="taskResults">task results output</param>
        /// <returns></returns>
        private static bool AMTGracefulShutdown(IWSManClient wsmanClient, Connection connection, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-AGS1: Issuing AMT PowerOffSoftGraceful command...");

            IWsmanConnection iwsmanClient = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);

            // PowerOffSoftGraceful asks the firmware to have the OS shut down rather than cutting
            // power.
            return ChangeSystemPowerState(iwsmanClient, PowerState.PowerOffSoftGraceful, taskResults);
        }

        /// <summary>
        /// Perform the equivalent of an AMT 'GracefulReboot' operation
        /// </summary>
        /// <param name="wsmanClient">WS-Management client</param>
        /// <param name="connection">connection configuration information</param>
        /// <param name="taskResults">task results output</param>
        /// <returns></returns>
        private static bool AMTGracefulReboot(IWSManClient wsmanClient, Connection connection, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-AGR1: Issuing AMT MasterBusResetGraceful command...");

            IWsmanConnection iwsmanClient = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);

            // MasterBusResetGraceful asks the firmware for an OS-mediated reset.
            return ChangeSystemPowerState(iwsmanClient, PowerState.MasterBusResetGraceful, taskResults);
        }

        /// <summary>
        /// Perform the task of a graceful shutdown (of the OS)
        /// </summary>
        /// <param name="wsmanClient">WS-Management client</param>
        /// <param name="connection">connection configuration information</param>
        /// <param name="taskResults">task results output</param>
        /// <returns></returns>
        private static bool GracefulShutdown(IWSManClient wsmanClient, Connection connection, TaskResults taskResults)
        {
            // This overload passes false, so the firmware graceful path is skipped and the WMI
            // shutdown is used directly.
            return GracefulShutdown(wsmanClient, connection, taskResults, false);
        }

        /// <summary>
        /// Perform the task of a graceful shutdown (of the OS)
        /// </summary>
        /// <param name="wsmanClient">WS-Management client</param>
        /// <param name="connection">connection configuration information</param>
        /// <param name="taskResults">task results output</param>
        /// <param name="allowOSPopupAndWait">explicitly allow the OS shutdown popup prompt (and wait for the user to respond)</param>
        private static bool GracefulShutdown(IWSManClient wsmanClient, Connection connection, TaskResults taskResults, bool allowOSPopupAndWait)
        {
            // retVal starts true, so a system that is already off, or a WMI code other than the
            // two handled below, returns true.
            bool retVal = true;
            bool needToPowerDown = false;
            bool amtShutdownAttempted = false;

            IWsmanConnection iwsmanClient = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);

            //  Get the current system's power state. We may need to do a different operation, depending on the current power state
            PowerState currentPowerState = GetSystemPowerState(iwsmanClient);
            Log.write(LogLevel.DEBUG, "EXECUT-GSD1: Entering GracefulShutdown with power state = " + currentPowerState);

            //  If the system is suspended, then power it on first so that we can do the shutdown operation
            if ((currentPowerState == PowerState.SleepDeep) || (currentPowerState == PowerState.Hibernate))
            {
                // Waking first makes the OS reachable for the WMI shutdown below.
                if (!AMTPowerOnPlusPollAndWait(iwsmanClient, currentPowerState, taskResults))
                {
                    Log.write(LogLevel.DEBUG, "EXECUT-GSD2: AMTPowerOnPlusPollAndWait method failed");
                    return false;
                }
            }

            // if the system's power state was running (or sleeping), then perform a graceful shutdown
            if ((currentPowerState == PowerState.PowerOn) ||
                (currentPowerState == PowerState.SleepLight) ||
                (currentPowerState == PowerState.SleepDeep) ||
                (currentPowerState == PowerState.Hibernate))
            {
                //  If we aren't instructed not to display the OS shutdown prompt, then try a native AMT 'GracefulShutdown' operation
                if (allowOSPopupAndWait)
                {
                    // A system woken from SleepDeep or Hibernate still holds its old state here,
                    // so it always takes the WMI path.
                    if ((currentPowerState == PowerState.PowerOn) ||
                        (currentPowerState == PowerState.SleepLight))
                    {
                        //  If the system supports the AMT graceful shutdown operation, then request it
                        if (IsAMTGracefulRebootSupported(wsmanClient) && IsWindowsServiceRunning(connection.NetworkAddress, connection.WinUsername, connection.WinPassword, LMS_SERVICE_NAME))
                        {
                            retVal = AMTGracefulShutdown(wsmanClient, connection, taskResults);
                            amtShutdownAttempted = true;
                        }
                    }
                }

                // The WMI path runs whenever the firmware path was not attempted. This holds even
                // if the firmware path was allowed but its firmware or service checks failed.
                if (!amtShutdownAttempted)
                {
                    //  If AMTGracefulShutdown was not attempted, then use the WMI OS graceful shutdown operation
                    Log.write(LogLevel.DEBUG, "EXECUT-GSD3: Executing a graceful OS shutdown via WMI...");

                    // This needs the Windows credentials of the connection, not the AMT ones.
                    uint returnValue = PowerStateChange(connection.NetworkAddress, connection.WinUsername, connection.WinPassword, "Shutdown");
                    if (returnValue == (int)WMI_Win32_OperatingSystemShutdownReturnCode.UnknownFailure)
                    {
                        retVal = false;
                        taskResults.ResultCode = TaskResultCode.FAILURE;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.OS_SHUTDOWN_ERROR;
                        Log.write(LogLevel.ERROR, "EXECUT-GSD4: Unknown error encountered during gracefulShutdown at network address: " + connection.NetworkAddress);
                    }
                    else if (returnValue == (int)WMI_Win32_OperatingSystemShutdownReturnCode.AccessDenied)
                    {
                        // We were unable to do a graceful OS shutdown. Therefore, an AMT power shutdwon will need to be executed
                        Log.write(LogLevel.DEBUG, "EXECUT-GSD5: Operating system unresponsive, hard shutdown required");
                        needToPowerDown = true;
                    }
                }
            }
            else
            {
                Log.write(LogLevel.DEBUG, "EXECUT-GSD6: Power state is {0}, so no shutdown will be attempted", currentPowerState);
            }

            // The firmware power-off result replaces retVal, so a successful forced power-off
            // reports success.
            if (needToPowerDown)
            {
                retVal = AMTPowerOff(wsmanClient, connection, taskResults);
            }

            Log.write(LogLevel.DEBUG, "EXECUT-GSD7: Exiting GracefulShutdown with result = " + retVal);

            return retVal;
        }

        /// <summary>
        /// Perform the task of a graceful reboot (of the OS)
        /// </summary>
        /// <param name="wsmanClient">WS-Management client</param>
        /// <param name="connection">connection configuration information</param>
        /// <param name="taskResults">task results output</param>
        /// <returns></returns>
        private static bool GracefulReboot(IWSManClient wsmanClient, Connection connection, TaskResults taskResults)
        {
            // This overload passes false, so the OS prompt path is not allowed.
            return GracefulReboot(wsmanClient, connection, taskResults, false);
        }

        /// <summary>
        /// Sets the BIOS attributes of the configuration on the client, verifies the values the
        /// BIOS took and reboots the client when asked, so that they take effect.
        /// </summary>
        /// <param name="connection">Connection</param>
        /// <param name="systemInfo">SystemInfo</param>
        /// <param name="configuration">ConfigureBIOS</param>
        /// <returns>the results of the execution</returns>
        public TaskResults ConfigureBIOS(Connection connection, SystemInfo systemInfo, ConfigureBIOS configuration)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-CBI1: Entering with connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString() + Log.STR_DELIM + "configuration: " + configuration.ToString());

            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);

            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                if (IsBIOSConfigurationSupported(wsmanClient, systemInfo))
                {
                    ICollection<BIOSAttribute> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
                    if (biosAttributes != null)
                    {
                        if (DoesTrustRelationshipExist(biosAttributes))
                        {
                            SetBIOSAttributes(connection, configuration, biosAttributes, taskResults);

                            // Verification and reboot follow only when an attribute was set.
                            if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                            {
                                VerifyBIOSAttributes(connection, configuration, taskResults);
                                if (taskResults.ResultCode == TaskResultCode.SUCCESS && configuration.Reboot)
                                {
                                    GracefulReboot(wsmanClient, connection, taskResults);
                                }
                            }
                        }
                        else
                        {
                            taskResults.ResultCode = TaskResultCode.NoBIOSTrust;
                            taskResults.ResultDescription = Properties.ResultDescription.Default.NO_BIOS_TRUST;
                        }
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.UNSUPPORTED;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.BIOS_CONFIGURATION_UNSUPPORTED;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.CLIENT_UNAVAILABLE;
                taskResults.ResultDescription = Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.DEBUG, "EXECUT-CBI2: Exiting with taskResults : " + taskResults.ToString());
            return taskResults;
        }

        /// <summary>
        /// BIOS configuration needs Intel AMT (not Standard Manageability) with firmware 7.0 or later.
        /// </summary>
        private static bool IsBIOSConfigurationSupported(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            return !string.IsNullOrEmpty(systemInfo.FirmwareVersion)
                && IsFirmwareVersionAtLeast(systemInfo.FirmwareVersion, "7.0")
                && GetManagementType(wsmanClient) == ManagementType.AMT;
        }

        /// <summary>
        /// Enumerates the CIM_BIOSAttribute instances of the client. Returns null, with an error in
        /// taskResults, when none can be read.
        /// </summary>
        private static ICollection<BIOSAttribute> EnumerateBIOSAttributes(Connection connection, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-EBI1: Entering for network address: " + connection.NetworkAddress);
            ICollection<BIOSAttribute> biosAttributes = new List<BIOSAttribute>();

            try
            {
                IWsmanConnection wsmanClient = connection.CreateConnection(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos);
                IWsmanEnumeration enumeration = wsmanClient.NewReference("CIM_BIOSAttribute").Enumerate("http://schemas.dmtf.org/wbem/wscim/1/cim-schema/2", null);
                foreach (IWsmanItem item in enumeration)
                {
                    BIOSElements biosElements = DeserializeObject(item.Object.Xml.ToString());
                    biosAttributes.Add(new BIOSAttribute(biosElements.AttributeName, biosElements));
                }
            }
            catch (Exception exc)
            {
                Log.write(LogLevel.ERROR, "EXECUT-EBI2: Error enumerating BIOS attributes: " + exc.Message);
            }

            if (biosAttributes.Count == 0)
            {
                biosAttributes = null;
                taskResults.ResultCode = TaskResultCode.Error;
                taskResults.ResultDescription = Properties.ResultDescription.Default.BIOS_ENUMERATION_ERROR;
            }

            Log.write(LogLevel.DEBUG, "EXECUT-EBI3: Exiting with result code: {0} | attributes enumerated: {1}", taskResults.ResultCode, (biosAttributes == null ? 0 : biosAttributes.Count));
            return biosAttributes;
        }

        /// <summary>
        /// Sets each attribute of the configuration through one temporary script file, stopping at
        /// the first attribute that fails.
        /// </summary>
        private void SetBIOSAttributes(Connection connection, ConfigureBIOS configuration, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-SAS1: Entering ");

            string scriptPath = WinBatch.CreateTempScriptFile(SET_BIOS_SCRIPT);
            if (scriptPath != null)
            {
                // Nothing has changed until an attribute is actually set.
                taskResults.ResultCode = TaskResultCode.NO_CONFIGURATION_CHANGE;
                taskResults.ResultDescription = Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;

                foreach (BIOSAttribute biosAttribute in configuration.ColBIOSAttributes)
                {
                    SetBIOSAttribute(connection, scriptPath, biosAttribute.AttributeName, biosAttribute.AttributeValue, false,
                        !configuration.ContinueOnUnavailableBiosAttribute, biosAttributes, taskResults);

                    if (taskResults.ResultCode != TaskResultCode.SUCCESS && taskResults.ResultCode != TaskResultCode.NO_CONFIGURATION_CHANGE)
                    {
                        break;
                    }
                }

                WinBatch.DeleteFile(scriptPath);
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.Error;
                taskResults.ResultDescription = Properties.ResultDescription.Default.BIOS_SCRIPTFILE_ERROR;
            }

            Log.write(LogLevel.DEBUG, "EXECUT-SAS2: Exiting with result code: " + taskResults.ResultCode);
        }

        /// <summary>
        /// Sets one BIOS attribute with the SET_BIOS_SCRIPT batch file.
        /// </summary>
        private void SetBIOSAttribute(Connection connection, string attributeName, string attributeValue, bool force, bool errorIfUnsupported,
            ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            SetBIOSAttribute(connection, null, attributeName, attributeValue, force, errorIfUnsupported, biosAttributes, taskResults);
        }

        /// <summary>
        /// Sets one BIOS attribute with the batch file at scriptPath, or with a temporary copy of
        /// SET_BIOS_SCRIPT when no path is given. Unless force is set, an attribute that already has
        /// the value is left as it is (NO_CONFIGURATION_CHANGE). An attribute the client lacks is
        /// added to the unavailable attributes, and is an error only when errorIfUnsupported is set.
        /// </summary>
        private void SetBIOSAttribute(Connection connection, string scriptPath, string attributeName, string attributeValue, bool force, bool errorIfUnsupported,
            ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-SBA1: Entering with scriptPath: {0} | attribute: {1}", scriptPath, attributeName);

            BIOSElements biosElements = GetBIOSAttributeProperties(biosAttributes, attributeName);
            if (biosElements != null)
            {
                if (force || biosElements.CurrentValue != attributeValue)
                {
                    CmdResults cmdResults;
                    string cmdParams = string.Format("{0} {1} {2} \"{3}\" \"{4}\"", connection.NetworkAddress, connection.Username, connection.Password, attributeName, attributeValue);
                    if (!string.IsNullOrEmpty(scriptPath))
                    {
                        cmdResults = new CmdRunner().RunSync(scriptPath, cmdParams);
                    }
                    else
                    {
                        cmdResults = WinBatch.RunWinBatchScript(SET_BIOS_SCRIPT, cmdParams);
                    }

                    // The script prints the SetBIOSAttribute output of winrm.
                    if (cmdResults.Result && cmdResults.StandardOutput != null && cmdResults.StandardOutput.Contains(SET_BIOS_SUCCEEDED))
                    {
                        taskResults.ResultCode = TaskResultCode.SUCCESS;
                        taskResults.ResultDescription = string.Empty;
                    }
                    else
                    {
                        taskResults.ResultCode = TaskResultCode.Error;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.SET_BIOS_ERROR;
                        Log.write(LogLevel.DEBUG, "EXECUT-SBA2: Error attempting to set BIOS attribute: {0}", attributeName);
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.NO_CONFIGURATION_CHANGE;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;
                    Log.write(LogLevel.DEBUG, "EXECUT-SBA3: BIOS value already set for: {0}", attributeName);
                }
            }
            else
            {
                if (errorIfUnsupported)
                {
                    taskResults.ResultCode = TaskResultCode.UNSUPPORTED;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.UNSUPPORTED_BIOS_ATTRIBUTE;
                }
                if (!string.IsNullOrEmpty(taskResults.ResultUnavailableAttributes))
                {
                    taskResults.ResultUnavailableAttributes += Torritix.AMTPlugin.Data.Storage.Storage.UNSUPPORTED_ATTRIBUTE_DELIMITER;
                }
                taskResults.ResultUnavailableAttributes += attributeName;
                Log.write(LogLevel.DEBUG, "EXECUT-SBA4: Client does not support BIOS attribute: {0}", attributeName);
            }

            Log.write(LogLevel.DEBUG, "EXECUT-SBA5: Exiting with result code: " + taskResults.ResultCode);
        }
    }
}
