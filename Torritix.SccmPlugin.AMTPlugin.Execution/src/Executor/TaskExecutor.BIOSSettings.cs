using System;
using System.Collections.Generic;
using System.Management.Automation;
using Intel.Manageability.WSManagement;
using Torritix.SccmPlugin.AMTPlugin.Data.Settings.Connection;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Data.Storage;
using Torritix.SccmPlugin.AMTPlugin.Execution.Properties;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.PowerShell;
using Torritix.SccmPlugin.AMTPlugin.Utils.Scheduler;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Execution.Executor {
    /// <summary>
    /// Implementation of the task executor.
    /// </summary>
    internal partial class TaskExecutor : ITaskExecutor {
        /// <summary>
        /// Configures the BIOS attributes to the specified values.
        /// </summary>
        /// <param name="connection">The connection to use.</param>
        /// <param name="systemInfo">The system information for the designated client.</param>
        /// <param name="configuration">The BIOS configuration to configure.</param>
        /// <returns>The results of the operation.</returns>
        public TaskResults ConfigureBIOS(Connection connection, SystemInfo systemInfo, ConfigureBIOS configuration)
        {
            Log.write(LogLevel.DEBUG, "Entering ConfigureBIOS with connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString() + Log.STR_DELIM + "configuration: " + configuration.ToString());

            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);

            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                /// If BIOS confguration is supported for the specified client then...
                if (IsBIOSConfigurationSupported(wsmanClient, systemInfo))
                {
                    /// Enumerate the BIOS attributes on the client machine.
                    ICollection<PSObject> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
                    if (biosAttributes != null)
                    {
                        /// If a trust relationship exists between Intel(R) AMT and the BIOS then...
                        if (DoesTrustRelationshipExist(biosAttributes))
                        {
                            /// Configure desired BIOS attributes
                            SetBIOSAttributes(connection, configuration, biosAttributes, taskResults);

                            /// If all BIOS attributes were successfully set...
                            if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                            {
                                /// Verify the BIOS attributes to ensure they have been set as expected
                                VerifyBIOSAttributes(connection, configuration, taskResults);
                                if (taskResults.ResultCode == TaskResultCode.SUCCESS && configuration.Reboot)
                                {
                                    /// Finally, reboot the client device gracefully so that the BIOS changes can take effect.
                                    GracefulReboot(wsmanClient, connection, taskResults);
                                }
                            }
                        }
                        else
                        {
                            taskResults.ResultCode = TaskResultCode.NO_BIOS_TRUST;
                            taskResults.ResultDescription = ResultDescription.Default.NO_BIOS_TRUST;
                        }
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.NOT_SUPPORTED;
                    taskResults.ResultDescription = ResultDescription.Default.BIOS_CONFIGURATION_UNSUPPORTED;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.UNAVAILABLE;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.DEBUG, "Exiting ConfigureBIOS with taskResults : " + taskResults.ToString());

            return taskResults;
        }

        /**
         * Determines if the specified client supports BIOS configuration.
         */
        private static bool IsBIOSConfigurationSupported(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            return systemInfo.FirmwareVersion != null &&
                IsFirmwareVersionAtLeast(systemInfo.FirmwareVersion, 7) &&
                GetManagementType(wsmanClient) == ManagementType.AMT;
        }

        /**
         * Verifies that the specified collection of BIOS attributes contains the necessary attributes for trust to exist.
         * The BIOS attribute collection is obtained by WS-Man enumeration.
         * Trust exists if neither the administrator password nor the system password is set,
         * or if the BIOS configurations attribute holds a value.
         */
        private static bool DoesTrustRelationshipExist(ICollection<PSObject> biosAttributes)
        {
            bool trustExists = GetBIOSAttributePropertyValue(biosAttributes, BIOS_ADMIN_PASSWORD, BIOS_IS_SET).ToString() == "false" &&
                GetBIOSAttributePropertyValue(biosAttributes, BIOS_SYSTEM_PASSWORD, BIOS_IS_SET).ToString() == "false";

            if (!trustExists)
            {
                /// Check the BIOS configurations attribute for member data
                object biosConfigurations = GetBIOSAttributePropertyValue(biosAttributes, BIOS_CONFIGURATIONS, BIOS_CURRENT_VALUE);
                if (biosConfigurations != null)
                {
                    trustExists = biosConfigurations.ToString() != string.Empty;
                }
            }

            return trustExists;
        }

        /**
         * Enumerates the BIOS attributes on the target client.
         * Uses WS-Man enumeration to accomplish this.
         */
        private static ICollection<PSObject> EnumerateBIOSAttributes(Connection connection, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "Entering EnumerateBIOSAttributes...");

            ICollection<object> args = new List<object>();
            args.Add(connection.NetworkAddress);
            args.Add(connection.Username);
            args.Add(connection.Password);

            Log.write(LogLevel.DEBUG, "Running enumerateBIOSScript with arguments: {0}{1}{2}", connection.NetworkAddress, Log.STR_DELIM, connection.Username);

            ICollection<PSObject> theAttributes = PSScriptManager.runScript("\r\n" +
                "        $address = $args[0]\r\n" +
                "        $username = $args[1]\r\n" +
                "        $password = convertto-securestring -String $args[2] -AsPlainText -Force\r\n" +
                "        $credential = new-object -typename System.Management.Automation.PSCredential -argumentlist $username, $password\r\n" +
                "        $connectionuri = 'https://' + $address + ':16993/wsman'\r\n" +
                "        $spnPort = New-WSManSessionOption -SPNPort 16993\r\n" +
                "        $remoteParams = @{\r\n" +
                "            ConnectionURI = $connectionuri\r\n" +
                "            Authentication = 'kerberos'\r\n" +
                "            Credential = $credential\r\n" +
                "            SessionOption = $spnPort\r\n" +
                "        }\r\n" +
                "        return @(Get-WSManInstance @remoteParams -Enumerate -ResourceURI cimv2/CIM_BIOSAttribute)                      `\r\n" +
                "        ", args);

            /// No attributes were found so flag an error
            if (theAttributes == null || theAttributes.Count == 0)
            {
                taskResults.ResultCode = TaskResultCode.ERROR;
                taskResults.ResultDescription = ResultDescription.Default.BIOS_ENUMERATION_ERROR;
            }

            Log.write(LogLevel.DEBUG, "Exiting EnumerateBIOSAttributes with result code: {0} | attributes enumerated: {1}", taskResults.ResultCode, (theAttributes == null ? 0 : theAttributes.Count));

            return theAttributes;
        }

        /**
         * Sets the BIOS attributes given the specified collection of attributes and their values.
         */
        private static void SetBIOSAttributes(Connection connection, ConfigureBIOS configuration, ICollection<PSObject> biosAttributes, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "Entering SetBIOSAttributes");

            /// Create a temporary file containing the SET_BIOS_SCRIPT text
            string scriptPath = WinBatch.CreateTempScriptFile(SET_BIOS_SCRIPT);
            if (scriptPath != null)
            {
                /// Start with no configuration change until an attribute is actually set
                taskResults.ResultCode = TaskResultCode.NO_CONFIGURATION;
                taskResults.ResultDescription = ResultDescription.Default.NO_CONFIGURATION_CHANGE;

                /// Loop through the specified BIOS attributes to set and set them
                foreach (BIOSAttribute attr in configuration.ColBIOSAttributes)
                {
                    SetBIOSAttribute(connection, scriptPath, attr.AttributeName, attr.AttributeValue, false,
                        !configuration.ContinueOnUnavailableBiosAttribute, biosAttributes, taskResults);

                    if (taskResults.ResultCode != TaskResultCode.SUCCESS && taskResults.ResultCode != TaskResultCode.NO_CONFIGURATION)
                    {
                        break;
                    }
                }

                WinBatch.DeleteFile(scriptPath);
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.ERROR;
                taskResults.ResultDescription = ResultDescription.Default.BIOS_SCRIPTFILE_ERROR;
            }

            Log.write(LogLevel.DEBUG, "Exiting SetBIOSAttributes with result code: " + taskResults.ResultCode);
        }

        /**
         * Sets the specified BIOS attribute to the specified value.
         * 
         * It is valid to just update the execution results if the error is a definite error
         * it is NOT valid to overwrite an already failed or partially passed execution result
         * as the 'error' may not really be and error.
         */
        private static void SetBIOSAttribute(Connection connection, string attributeName, string attributeValue, bool force, bool errorIfUnsupported,
            ICollection<PSObject> biosAttributes, TaskResults taskResults)
        {
            SetBIOSAttribute(connection, null, attributeName, attributeValue, force, errorIfUnsupported,
                biosAttributes, taskResults);
        }

        /**
         * Sets the specified BIOS attribute to the specified value.
         * 
         * It is valid to just update the execution results if the error is a definite error
         * it is NOT valid to overwrite an already failed or partially passed execution result
         * as the 'error' may not really be and error.
         */
        private static void SetBIOSAttribute(Connection connection, string scriptPath, string attributeName, string attributeValue, bool force, bool errorIfUnsupported,
            ICollection<PSObject> biosAttributes, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "Entering SetBIOSAttribute with scriptPath: {0} | attribute: {1} | value: {2}", scriptPath, attributeName, MaskIfPassword(attributeName, attributeValue));

            IDictionary<string, Object> attributeProperties = GetBIOSAttributeProperties(biosAttributes, attributeName);
            if (attributeProperties != null)
            {
                /// If it makes sense to set this attribute...
                if (force || !attributeProperties.ContainsKey(BIOS_CURRENT_VALUE) || attributeProperties[BIOS_CURRENT_VALUE].ToString() != attributeValue)
                {
                    CmdResults cmdResults = null;

                    string cmdParams = string.Format("{0} {1} {2} \"{3}\" \"{4}\"", connection.NetworkAddress, connection.Username, connection.Password, attributeName, attributeValue);
                    if (scriptPath != null)
                    {
                        CmdRunner runner = new CmdRunner();
                        cmdResults = runner.RunSync(scriptPath, cmdParams);
                    } else {
                        /// Execute SET_BIOS_SCRIPT
                        cmdResults = WinBatch.RunWinBatchScript(SET_BIOS_SCRIPT, cmdParams);
                    }

                    /// Determine if WS-Man SetBIOSAttribute call succeeded based on return text
                    if (cmdResults.Result && cmdResults.StandardOutput.Contains(SET_BIOS_SUCCEEDED))
                    {
                        taskResults.ResultCode = TaskResultCode.SUCCESS;
                        taskResults.ResultDescription = string.Empty;
                    }
                    else
                    {
                        taskResults.ResultCode = TaskResultCode.ERROR;
                        taskResults.ResultDescription = ResultDescription.Default.SET_BIOS_ERROR;

                        Log.write(LogLevel.DEBUG, "Error attempting to set BIOS attribute: {0} to {1}", attributeName, MaskIfPassword(attributeName, attributeValue));
                    }
                }
                else
                {
                    /// The attribute already has the requested value
                    taskResults.ResultCode = TaskResultCode.NO_CONFIGURATION;
                    taskResults.ResultDescription = ResultDescription.Default.NO_CONFIGURATION_CHANGE;

                    Log.write(LogLevel.DEBUG, "BIOS value already set ({0} = {1})", attributeName, MaskIfPassword(attributeName, attributeValue));
                }
            }
            else
            {
                /// Client does not support the attribute so return an unsupported result code if errorIfUnsupported is true.
                if (errorIfUnsupported) {
                    taskResults.ResultCode = TaskResultCode.NOT_SUPPORTED;
                    taskResults.ResultDescription = ResultDescription.Default.UNSUPPORTED_BIOS_ATTRIBUTE;
                }
                if (taskResults.ResultUnavailableAttributes != string.Empty)
                {
                    taskResults.ResultUnavailableAttributes += Storage.UNSUPPORTED_ATTRIBUTE_DELIMITER;
                }
                taskResults.ResultUnavailableAttributes += attributeName;

                Log.write(LogLevel.DEBUG, "Client does not support BIOS attribute: {0}", attributeName);
            }

            Log.write(LogLevel.DEBUG, "Exiting SetBIOSAttribute with result code: " + taskResults.ResultCode);
        }

        /**
         * Masks the attribute value if it is a password.
         */
        private static string MaskIfPassword(string attributeName, string attributeValue)
        {
             if (attributeName.IndexOf("password", StringComparison.CurrentCultureIgnoreCase) >= 0)
             {
                 return "******";
             }

             return attributeValue;
        }

        /**
         * Verifies the values of the BIOS attributes on the client system to make sure that the BIOS updates successfully applied.
         */
        private static void VerifyBIOSAttributes(Connection connection, ConfigureBIOS configuration, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "Entering VerifyBIOSAttributes");

            ICollection<PSObject> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
            if (biosAttributes != null) {
                /// Go through the list of BIOS attributes to set and make sure they have been set.
                foreach (BIOSAttribute attr in configuration.ColBIOSAttributes)
                {
                    IDictionary<string, Object> attributeProperties = GetBIOSAttributeProperties(biosAttributes, attr.AttributeName);
                    if (attributeProperties != null && attributeProperties.ContainsKey(BIOS_PENDING_VALUE))
                    {
                        if (attributeProperties[BIOS_PENDING_VALUE].ToString() == attr.AttributeValue)
                        {
                            Log.write(LogLevel.DEBUG, "Verification SUCCEEDED for BIOS attribute: {0} = {1}", attr.AttributeName, attr.AttributeValue);
                        }
                        else
                        {
                            taskResults.ResultCode = TaskResultCode.ERROR;
                            taskResults.ResultDescription = ResultDescription.Default.BIOS_VERIFICATION_FAILURE;

                            Log.write(LogLevel.DEBUG, "Verification FAILED for BIOS attribute: {0} | Requested: {1} | Pending: {2}",
                                attr.AttributeName, attr.AttributeValue, attributeProperties[BIOS_PENDING_VALUE] != null ? attributeProperties[BIOS_PENDING_VALUE].ToString() : "<null>");
                        }
                    }
                }
            }

            Log.write(LogLevel.DEBUG, "Exiting VerifyBIOSAttributes with result code: " + taskResults.ResultCode);
        }

        /**
         * Gets the properties of the specified BIOS attribute from the specified collection of BIOS attributes.
         */
        private static IDictionary<string, Object> GetBIOSAttributeProperties(ICollection<PSObject> biosAttributes, string attributeName)
        {
            /// Look for the attribute with the given name
            foreach (PSObject attr in biosAttributes)
            {
                IDictionary<string, Object> attrProps = PSScriptManager.getPSObjectProperties(attr);

                /// If this is the requested attribute...
                if (attrProps.ContainsKey(BIOS_ATTRIBUTE_NAME) && attrProps[BIOS_ATTRIBUTE_NAME].ToString() == attributeName)
                {
                    return attrProps;
                }
            }

            return null;
        }

        /**
         * Gets the value of the specified property given the specified BIOS attribute from the specified collection of BIOS attributes.
         */
        private static object GetBIOSAttributePropertyValue(ICollection<PSObject> biosAttributes, string attributeName, string propertyName)
        {
            IDictionary<string, Object> attribute = GetBIOSAttributeProperties(biosAttributes, attributeName);
            if (attribute != null && attribute.ContainsKey(propertyName))
            {
                return attribute[propertyName];
            }

            return null;
        }

        /// <summary>
        /// Configures the specified BIOS password.
        /// </summary>
        /// <param name="connection">The connection to use.</param>
        /// <param name="systemInfo">The system information for the designated client.</param>
        /// <param name="configuration">The BIOS configuration to configure.</param>
        /// <returns>The results of the operation.</returns>
        public TaskResults ConfigureBIOSPassword(Connection connection, SystemInfo systemInfo, ConfigureBIOSPassword configuration)
        {
            Log.write(LogLevel.DEBUG, "Entering ConfigureBIOSPassword with connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString() + Log.STR_DELIM + "configuration: " + configuration.ToString());

            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);

            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                /// If BIOS confguration is supported for the specified client then...
                if (IsBIOSConfigurationSupported(wsmanClient, systemInfo))
                {
                    /// Enumerate the BIOS attributes on the client machine.
                    ICollection<PSObject> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
                    if (biosAttributes != null)
                    {
                        /// Create a temporary file containing the SET_BIOS_SCRIPT text
                        string scriptPath = WinBatch.CreateTempScriptFile(SET_BIOS_SCRIPT);
                        if (scriptPath != null)
                        {
                            if (configuration.AdminPasswordLengthSet || configuration.SystemPasswordLengthSet)
                            {
                                ConfigureBIOSPasswordLengths(wsmanClient, connection, configuration, scriptPath, biosAttributes, taskResults);
                            }
                            else
                            {
                                if (configuration.AdminPasswordSet)
                                {
                                    SetBIOSPassword(wsmanClient, connection, BIOS_ADMIN_PASSWORD, BIOS_ADMIN_PASSWORD_MIN, BIOS_ADMIN_PASSWORD_MAX, configuration.AdminPassword, scriptPath, biosAttributes, taskResults);
                                }

                                if (configuration.SystemPasswordSet)
                                {
                                    SetBIOSPassword(wsmanClient, connection, BIOS_SYSTEM_PASSWORD, BIOS_SYSTEM_PASSWORD_MIN, BIOS_SYSTEM_PASSWORD_MAX, configuration.SystemPassword, scriptPath, biosAttributes, taskResults);
                                }

                                /// If all BIOS attributes were successfully set...
                                if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                                {
                                    bool passwordClearAttempted = false;

                                    if (configuration.AdminPasswordClear)
                                    {
                                        if (GetBIOSAttributePropertyValue(biosAttributes, BIOS_ADMIN_PASSWORD, BIOS_IS_SET).ToString() == "true")
                                        {
                                            ClearBIOSPassword(wsmanClient, connection, BIOS_ADMIN_PASSWORD, scriptPath, false, biosAttributes, taskResults);
                                            passwordClearAttempted = true;
                                        }
                                        else
                                        {
                                            Log.write(LogLevel.DEBUG, "CLEAR ADMIN PASSWORD ignored (admin password is not set)");

                                            taskResults.ResultCode = TaskResultCode.NO_CONFIGURATION;
                                            taskResults.ResultDescription = ResultDescription.Default.NO_CONFIGURATION_CHANGE;
                                        }
                                    }

                                    /// If the admin password was not cleared then check if the system password needs to be cleared...
                                    if (!passwordClearAttempted)
                                    {
                                        if (configuration.AdminPasswordClear || configuration.SystemPasswordClear)
                                        {
                                            if (GetBIOSAttributePropertyValue(biosAttributes, BIOS_SYSTEM_PASSWORD, BIOS_IS_SET).ToString() == "true")
                                            {
                                                taskResults.ResultCode = TaskResultCode.SUCCESS;
                                                taskResults.ResultDescription = string.Empty;
                                                ClearBIOSPassword(wsmanClient, connection, BIOS_SYSTEM_PASSWORD, scriptPath, false, biosAttributes, taskResults);
                                            }
                                            else
                                            {
                                                Log.write(LogLevel.DEBUG, "CLEAR SYSTEM PASSWORD ignored (system password is not set)");

                                                taskResults.ResultCode = TaskResultCode.NO_CONFIGURATION;
                                                taskResults.ResultDescription = ResultDescription.Default.NO_CONFIGURATION_CHANGE;
                                            }
                                        }
                                    }
                                }
                            }
                            WinBatch.DeleteFile(scriptPath);
                        }
                        else
                        {
                            taskResults.ResultCode = TaskResultCode.ERROR;
                            taskResults.ResultDescription = ResultDescription.Default.BIOS_SCRIPTFILE_ERROR;
                        }
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.NOT_SUPPORTED;
                    taskResults.ResultDescription = ResultDescription.Default.BIOS_CONFIGURATION_UNSUPPORTED;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.UNAVAILABLE;
                taskResults.ResultDescription = ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.DEBUG, "Exiting ConfigureBIOS with taskResults : " + taskResults.ToString());

            return taskResults;
        }

        /// <summary>
        /// Configures the BIOS password lengths.
        /// </summary>
        /// <param name="wsmanClient">The WS-Managed client.</param>
        /// <param name="connection">The connection to use.</param>
        /// <param name="configuration">The BIOS configuration to configure.</param>
        /// <param name="scriptPath">Path of the script file to run that sets the BIOS attribute</param>
        /// <param name="biosAttributes">Collection of BIOS attributes from the client system.</param>
        /// <param name="taskResults">The results of the operation.</param>
        private void ConfigureBIOSPasswordLengths(IWSManClient wsmanClient, Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<PSObject> biosAttributes, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "Entering ConfigureBIOSPasswordLengths...");

            /// If no trust exists for BIOS...
            if (!DoesTrustRelationshipExist(biosAttributes))
            {
                taskResults.ResultCode = TaskResultCode.NO_BIOS_TRUST;
                taskResults.ResultDescription = ResultDescription.Default.NO_BIOS_TRUST;
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.NO_CONFIGURATION;
                taskResults.ResultDescription = ResultDescription.Default.NO_CONFIGURATION_CHANGE;

                SetBIOSPasswordLengths(connection, configuration, scriptPath, biosAttributes, taskResults);

                /// If all BIOS attributes were successfully set and verified, optionally reboot the machine...
                if (taskResults.ResultCode == TaskResultCode.SUCCESS && VerifyBIOSPasswordLengths(connection, configuration, taskResults) && configuration.Reboot)
                {
                    GracefulReboot(wsmanClient, connection, taskResults);
                }
            }

            Log.write(LogLevel.DEBUG, "Exiting ConfigureBIOSPasswordLengths with result code: " + taskResults.ResultCode);
        }

        /// <summary>
        /// Sets the BIOS password lengths.
        /// </summary>
        /// <param name="connection">The connection to use.</param>
        /// <param name="configuration">The BIOS configuration to configure.</param>
        /// <param name="taskResults">The results of the operation.</param>
        private void SetBIOSPasswordLengths(Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<PSObject> biosAttributes, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "Entering SetBIOSPasswordLengths");

            if (configuration.AdminPasswordLengthSet)
            {
                if (taskResults.ResultCode == TaskResultCode.SUCCESS || taskResults.ResultCode == TaskResultCode.NO_CONFIGURATION)
                {
                    SetBIOSAttribute(connection, scriptPath, BIOS_ADMIN_PASSWORD_MIN, configuration.AdminPasswordMin.ToString(), false, true, biosAttributes, taskResults);
                }

                if (taskResults.ResultCode == TaskResultCode.SUCCESS || taskResults.ResultCode == TaskResultCode.NO_CONFIGURATION)
                {
                    SetBIOSAttribute(connection, scriptPath, BIOS_ADMIN_PASSWORD_MAX, configuration.AdminPasswordMax.ToString(), false, true, biosAttributes, taskResults);
                }
            }

            if (configuration.SystemPasswordLengthSet)
            {
                if (taskResults.ResultCode == TaskResultCode.SUCCESS || taskResults.ResultCode == TaskResultCode.NO_CONFIGURATION)
                {
                    SetBIOSAttribute(connection, scriptPath, BIOS_SYSTEM_PASSWORD_MIN, configuration.SystemPasswordMin.ToString(), false, true, biosAttributes, taskResults);
                }

                if (taskResults.ResultCode == TaskResultCode.SUCCESS || taskResults.ResultCode == TaskResultCode.NO_CONFIGURATION)
                {
                    SetBIOSAttribute(connection, scriptPath, BIOS_SYSTEM_PASSWORD_MAX, configuration.SystemPasswordMax.ToString(), false, true, biosAttributes, taskResults);
                }
            }

            Log.write(LogLevel.DEBUG, "Exiting SetBIOSPasswordLengths with result code: " + taskResults.ResultCode);
        }
    }
}
