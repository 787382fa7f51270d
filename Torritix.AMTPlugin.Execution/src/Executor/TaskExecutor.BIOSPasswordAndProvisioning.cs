/*
 * Carries out two kinds of remote request against a machine reached over WS-Management: changing
 * BIOS passwords and their allowed lengths, and reading back how its management engine was
 * provisioned. Each public method builds a TaskResults for the connection's address, starting at
 * SUCCESS, and passes it down; helpers overwrite ResultCode and ResultDescription on failure, and
 * callers test ResultCode to decide whether the next step runs. BIOS password work keeps a fixed
 * order: enumerate attributes once as a snapshot, check state and trust in it, write an attribute,
 * reboot, wait, enumerate again and check the new values. Provisioning queries fill a
 * ProvisioningInfo with defaults first, then overwrite them from whichever provisioning record the
 * firmware exposes.
 */
namespace Torritix.AMTPlugin.Execution.Executor
{
    using System;
    using System.Collections.Generic;
    using Intel.Manageability.WSManagement;
    using Intel.Manageability.Cim;
    using Torritix.AMTPlugin.Execution.AMTUtils;
    using Intel.Manageability.Cim.Typed;
    using System.Security.Cryptography.X509Certificates;
    using Torritix.AMTPlugin.Utils;
    using Torritix.AMTPlugin.Utils.Logging;
    using Torritix.AMTPlugin.Data.Tasks;
    using Torritix.AMTPlugin.Data.Settings.Connection;
    using System.Threading;
    using Torritix.AMTPlugin.Data.Reports;
    using Torritix.AMTPlugin.Data.Reports.Provisioning;
    using System.Collections.ObjectModel;


	internal partial class TaskExecutor : ITaskExecutor
	{
        /// <summary>
        /// Runs at most one BIOS password operation per call, picked by the first flag set in this
        /// order: length change (admin or system), admin set, system set, admin clear, system
        /// clear. With no flag set it returns the SUCCESS it started with. Each early exit leaves
        /// its own code and description, so a missing client, an unsupported BIOS configuration and
        /// a failed enumeration can be told apart.
        /// </summary>
        public TaskResults ConfigureBIOSPassword(Connection connection, SystemInfo systemInfo, ConfigureBIOSPassword configuration)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-CBD Entering with connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString() + Log.STR_DELIM + "configuration: " + configuration.ToString());
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);
            // A null client means no WS-Management session could be had for this connection, and
            // nothing else is attempted.
            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient == null)
            {
                taskResults.ResultCode = TaskResultCode.CLIENT_UNAVAILABLE;
                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
                return taskResults;
            }

            // Checked before any attribute is read; a machine that fails it stops here with
            // COMMAND_FAILED.
            if (!IsBIOSConfigurationSupported(wsmanClient, systemInfo))
            {
                taskResults.ResultCode = TaskResultCode.COMMAND_FAILED;
                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.BIOS_CONFIGURATION_UNSUPPORTED;
                return taskResults;
            }
            // Enumerate BIOSAttributes
            ICollection<BIOSAttribute> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);

            // A null snapshot ends the request with INTERNAL_ERROR. Otherwise this collection,
            // read before any change, is what the state and trust checks below and in the helpers
            // consult; helpers that need the state after a reboot enumerate again themselves.
            if (biosAttributes == null)
            {
                taskResults.ResultCode = TaskResultCode.INTERNAL_ERROR;
                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.BIOS_ENUMERATION_ERROR;
                return taskResults;
            }

            // scriptPath stays empty and is handed unchanged to every helper that writes an
            // attribute.
            string scriptPath = string.Empty;
            // Length changes take precedence: when either length flag is set, any password set or
            // clear flags in the same request are not acted on.
            if (configuration.AdminPasswordLengthSet
                || configuration.SystemPasswordLengthSet)
            {
                this.ConfigureBIOSPasswordLengths(wsmanClient, connection, configuration, scriptPath, biosAttributes, taskResults);
                return taskResults;

            }

            if (configuration.AdminPasswordSet)
            {
                // Admin set is refused while the snapshot shows a system password but no admin
                // password. Example: system IsSet "true" and admin IsSet "false" gives
                // BIOS_PASSWORD_REJECTED without touching the BIOS; if both read "true", or the
                // system one reads "false", the set goes ahead. The comparisons are against the
                // strings "true" and "false", not booleans.
                if (GetBIOSAttributePropertyValue(biosAttributes, BIOS_SYSTEM_PASSWORD, BIOS_IS_SET).IsSet == "true"
                    && GetBIOSAttributePropertyValue(biosAttributes, BIOS_ADMIN_PASSWORD, BIOS_IS_SET).IsSet == "false")
                {
                    Log.write(LogLevel.DEBUG, "EXECUT-CBD2: System password is set. Rejecting admin password set request");
                    taskResults.ResultCode = TaskResultCode.BIOS_PASSWORD_REJECTED;
                    taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.BIOS_PASSWORD_REJECTED;
                    return taskResults;
                }

                // The min and max attribute names let SetBIOSPassword check the new password's
                // length against the limits currently in the BIOS.
                this.SetBIOSPassword(wsmanClient, connection, BIOS_ADMIN_PASSWORD, BIOS_ADMIN_PASSWORD_MIN, BIOS_ADMIN_PASSWORD_MAX, configuration.AdminPassword, scriptPath, biosAttributes, taskResults);
                return taskResults;
            }

            if (configuration.SystemPasswordSet)
            {
                // A system password set has no admin-state precondition here; only the length
                // limits are checked, inside SetBIOSPassword.
                this.SetBIOSPassword(wsmanClient, connection, BIOS_SYSTEM_PASSWORD, BIOS_SYSTEM_PASSWORD_MIN, BIOS_SYSTEM_PASSWORD_MAX, configuration.SystemPassword, scriptPath, biosAttributes, taskResults);
                return taskResults;
            }

            if (configuration.AdminPasswordClear)
            {
                // Any IsSet value other than "true" counts as not set, so the request is reported
                // as NO_CONFIGURATION_CHANGE instead of attempting a clear.
                if (GetBIOSAttributePropertyValue(biosAttributes, BIOS_ADMIN_PASSWORD, BIOS_IS_SET).IsSet != "true")
                {
                    Log.write(LogLevel.DEBUG, "EXECUT-CBD2:CLEAR ADMIN PASSWORD ignored (admin password is not set)");
                    taskResults.ResultCode = TaskResultCode.NO_CONFIGURATION_CHANGE;
                    taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;
                    return taskResults;
                }
                // Clearing the admin password also clears an existing system password, once the
                // admin clear succeeded. The second clear reuses the snapshot taken before the
                // first, so it reads the system IsSet value from before the reboot.
                this.ClearBIOSPassword(wsmanClient, connection, BIOS_ADMIN_PASSWORD, scriptPath, false, biosAttributes, taskResults);
                Log.write(LogLevel.INFO, "EXECUT-CBD3: CLEAR ADMIN PASSWORD operation complete. Checking if system password is set and needs to be cleared");
                // When the system clear runs, its result overwrites the admin clear's SUCCESS, so
                // a failure here is what the caller sees even though the admin password was
                // already cleared.
                if (taskResults.ResultCode == TaskResultCode.SUCCESS
                    && GetBIOSAttributePropertyValue(biosAttributes, BIOS_SYSTEM_PASSWORD, BIOS_IS_SET).IsSet == "true")
                {
                    Log.write(LogLevel.INFO, "EXECUT-CBD4: CLEAR ADMIN PASSWORD - System password set. Attempting to clear system password");
                    this.ClearBIOSPassword(wsmanClient, connection, BIOS_SYSTEM_PASSWORD, scriptPath, false, biosAttributes, taskResults);
                }

                Log.write(LogLevel.INFO, "EXECUT-CBD5: CLEAR ADMIN PASSWORD operation complete.");
                return taskResults;
            }

            if (configuration.SystemPasswordClear)
            {
                // Mirrors the admin-clear check: an IsSet other than "true" means there is nothing
                // to clear.
                if (GetBIOSAttributePropertyValue(biosAttributes, BIOS_SYSTEM_PASSWORD, BIOS_IS_SET).IsSet != "true")
                {
                    Log.write(LogLevel.DEBUG, "EXECUT-CBD6: CLEAR SYSTEM PASSWORD ignored (system password is not set)");
                    taskResults.ResultCode = TaskResultCode.NO_CONFIGURATION_CHANGE;
                    taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;
                    return taskResults;
                }
                Log.write(LogLevel.INFO, "EXECUT-CBD7: Clearing system password");
                // Resets taskResults so the reported outcome comes only from this clear, whatever
                // earlier steps that received taskResults wrote to it.
                taskResults.ResultCode = TaskResultCode.SUCCESS;
                taskResults.ResultDescription = string.Empty;
                this.ClearBIOSPassword(wsmanClient, connection, BIOS_SYSTEM_PASSWORD, scriptPath, false, biosAttributes, taskResults);
            }
            // Reached only after the system clear or when no flag was set; every other branch
            // returns earlier without this exit log.
            Log.write(LogLevel.DEBUG, "EXECUT-CBD8: Exiting with taskResults : " + taskResults.ToString());
            return taskResults;

        }

        /// <summary>
        /// Changes password length limits only when the snapshot shows a trust relationship;
        /// without it the request is refused as BIOS_PASSWORD_REJECTED and nothing is written. The
        /// result is preset to NO_CONFIGURATION_CHANGE so the write helper's guards let the first
        /// write through. Verification and the optional reboot follow only if the writes leave
        /// SUCCESS, so a run that stays at NO_CONFIGURATION_CHANGE, or fails, returns without
        /// rebooting.
        /// </summary>
        private void ConfigureBIOSPasswordLengths(IWSManClient wsmanClient, Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-CBL1: Entering ...");
            if (!DoesTrustRelationshipExist(biosAttributes))
            {
                taskResults.ResultCode = TaskResultCode.BIOS_PASSWORD_REJECTED;
                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.UNSUCCESSFUL_BIOS_PASSWORD_SET;
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.NO_CONFIGURATION_CHANGE;
                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;

                // Set PW Lengths
                this.SetBIOSPasswordLengths(connection, configuration, scriptPath, biosAttributes, taskResults);

                // The code is tested rather than a return value, because SetBIOSPasswordLengths
                // reports only through taskResults.
                if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                {
                    // Verify pw lengths
                    if (this.VerifyBIOSPasswordLengths(connection, configuration, taskResults))
                    {
                        // Reboot if requested
                        if (configuration.Reboot)
                        {
                            // Requested only after the pending values verified and only when the
                            // request asks for it; unlike the password set and clear paths, no
                            // post-reboot wait or re-check follows.
                            GracefulReboot(wsmanClient, connection, taskResults);
                        }
                    }
                }
            }
            Log.write(LogLevel.DEBUG, "EXECUT-CBL2: Exiting with result code: " + taskResults.ResultCode);
        }

        /// <summary>
        /// Writes up to four length attributes in a fixed order: admin min, admin max, system min,
        /// system max. Before each write the result must still be SUCCESS or
        /// NO_CONFIGURATION_CHANGE, so the first write that leaves any other code skips every later
        /// one; for example, a failed admin max write means neither system limit is written. Each
        /// limit is written as its decimal string.
        /// </summary>
        private void SetBIOSPasswordLengths(Connection connection, ConfigureBIOSPassword configuration, string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-SBL1: Entering ");
            if (configuration.AdminPasswordLengthSet)
            {
                if (taskResults.ResultCode == TaskResultCode.SUCCESS || taskResults.ResultCode == TaskResultCode.NO_CONFIGURATION_CHANGE)
                {
                    this.SetBIOSAttribute(connection, scriptPath, BIOS_ADMIN_PASSWORD_MIN, configuration.AdminPasswordMin.ToString(), false, true, biosAttributes, taskResults);
                }

                if (taskResults.ResultCode == TaskResultCode.SUCCESS || taskResults.ResultCode == TaskResultCode.NO_CONFIGURATION_CHANGE)
                {
                    this.SetBIOSAttribute(connection, scriptPath, BIOS_ADMIN_PASSWORD_MAX, configuration.AdminPasswordMax.ToString(), false, true, biosAttributes, taskResults);
                }
            }

            if (configuration.SystemPasswordLengthSet)
            {
                if (taskResults.ResultCode == TaskResultCode.SUCCESS || taskResults.ResultCode == TaskResultCode.NO_CONFIGURATION_CHANGE)
                {
                    this.SetBIOSAttribute(connection, scriptPath, BIOS_SYSTEM_PASSWORD_MIN, configuration.SystemPasswordMin.ToString(), false, true, biosAttributes, taskResults);
                }
                if (taskResults.ResultCode == TaskResultCode.SUCCESS || taskResults.ResultCode == TaskResultCode.NO_CONFIGURATION_CHANGE)
                {
                    this.SetBIOSAttribute(connection, scriptPath, BIOS_SYSTEM_PASSWORD_MAX, configuration.SystemPasswordMax.ToString(), false, true, biosAttributes, taskResults);
                }
            }
            Log.write(LogLevel.DEBUG, "EXECUT-SBL2: Exiting with result code: " + taskResults.ResultCode);
        }

        /// <summary>
        /// Compares the pending values of the requested limits with what was asked for; current
        /// values are not consulted, and only the groups whose length flag is set are checked. A
        /// missing pending value, or one that converts to a different number, fails the check.
        /// Example: asking admin min 8 and max 32 passes only if the pending values convert to 8
        /// and 32.
        /// </summary>
        private bool VerifyBIOSPasswordLengths(Connection connection, ConfigureBIOSPassword configuration, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-VBL1: Entering ...");
            bool bReturn = true;
            // A fresh enumeration is read rather than the snapshot handed to the writes, so the
            // check reflects what the BIOS reports after them.
            ICollection<BIOSAttribute> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);

            if (biosAttributes != null)
            {
                if (configuration.AdminPasswordLengthSet)
                {
                    object adminPasswordMin = GetBIOSAttributePropertyValue(biosAttributes, BIOS_ADMIN_PASSWORD_MIN, BIOS_PENDING_VALUE).PendingValues;
                    object adminPasswordMax = GetBIOSAttributePropertyValue(biosAttributes, BIOS_ADMIN_PASSWORD_MAX, BIOS_PENDING_VALUE).PendingValues;
                    if (adminPasswordMin == null || ConvertToInt(adminPasswordMin.ToString()) != configuration.AdminPasswordMin)
                    {
                        bReturn = false;
                    }

                    if (adminPasswordMax == null || ConvertToInt(adminPasswordMax.ToString()) != configuration.AdminPasswordMax)
                    {
                        bReturn = false;
                    }

                }

                if (configuration.SystemPasswordLengthSet)
                {
                    object systemPasswordMin = GetBIOSAttributePropertyValue(biosAttributes, BIOS_SYSTEM_PASSWORD_MIN, BIOS_PENDING_VALUE).PendingValues;
                    object systemPasswordMax = GetBIOSAttributePropertyValue(biosAttributes, BIOS_SYSTEM_PASSWORD_MAX, BIOS_PENDING_VALUE).PendingValues;
                    if (systemPasswordMin == null || ConvertToInt(systemPasswordMin.ToString()) != configuration.SystemPasswordMin)
                    {
                        bReturn = false;
                    }

                    if (systemPasswordMax == null || ConvertToInt(systemPasswordMax.ToString()) != configuration.SystemPasswordMax)
                    {
                        bReturn = false;
                    }
                }

                // Every comparison runs before the verdict, and any mismatch yields a single
                // INTERNAL_ERROR with the verification-failure description.
                if (!bReturn)
                {
                    taskResults.ResultCode = TaskResultCode.INTERNAL_ERROR;
                    taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.BIOS_VERIFICATION_FAILURE;
                }

            }
            else
            {
                // A failed re-enumeration returns false without setting a code here; taskResults
                // keeps whatever the enumeration step left, and the caller skips the reboot.
                bReturn = false;
            }
            Log.write(LogLevel.DEBUG, "EXECUT-VBL2: Exiting with result: " + bReturn);
            return bReturn;
        }


        /// <summary>
        /// Clears a password by writing an empty string to its attribute. ignoreTrust true skips
        /// both the trust check and the reboot-and-verify step; VerifySetBIOSPassword uses that
        /// form to undo a rejected set. With ignoreTrust false, a snapshot without a trust
        /// relationship gives BIOS_PASSWORD_REJECTED and nothing is written.
        /// </summary>
        private void ClearBIOSPassword(IWSManClient wsmanClient, Connection connection, string passwordName, string scriptPath, bool ignoreTrust, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-CLB1: Entering ...");
            if (ignoreTrust || DoesTrustRelationshipExist(biosAttributes))
            {
                SetBIOSAttribute(connection, scriptPath, passwordName, string.Empty, true, true, biosAttributes, taskResults);

                // Verification, and the reboot it performs, happens only after a successful write
                // and only on the trust-checked path.
                if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                {
                    if (!ignoreTrust)
                    {
                        VerifyBIOSPasswordCleared(wsmanClient, connection, passwordName, taskResults);
                    }
                }
                else if (taskResults.ResultCode == TaskResultCode.INTERNAL_ERROR)
                {
                    // An INTERNAL_ERROR from the write gets the clear-specific description; other
                    // failure codes keep the description the write set.
                    taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.CLEAR_BIOS_PASSWORD_ERROR;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.BIOS_PASSWORD_REJECTED;
                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.UNSUCCESSFUL_BIOS_PASSWORD_SET;
            }
            Log.write(LogLevel.DEBUG, "EXECUT-CLB2: Exiting with result code: " + taskResults.ResultCode);
        }

        /// <summary>
        /// Reboots, waits, re-enumerates and treats the clear as done only if the password's IsSet
        /// reads exactly "false". Any other reading becomes INTERNAL_ERROR with the clear-failure
        /// description. If the reboot or the enumeration fails, it returns false and leaves the
        /// code those steps set.
        /// </summary>
        private bool VerifyBIOSPasswordCleared(IWSManClient wsmanClient, Connection connection, string passwordName, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-VBP1: Entering ...");
            bool bReturn = false;

            if (this.RebootAfterBIOSPasswordChange(wsmanClient, connection, taskResults))
            {
                ICollection<BIOSAttribute> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
                if (biosAttributes != null)
                {
                    // Read from the post-reboot enumeration, not from the snapshot taken before
                    // the clear.
                    string isSet = GetBIOSAttributePropertyValue(biosAttributes, passwordName, BIOS_IS_SET).IsSet;

                    if (isSet == "false")
                    {
                        bReturn = true;
                    }
                    else
                    {
                        Log.write(LogLevel.INFO, "EXECUT-VBP2: {0} was NOT cleared", passwordName);
                        taskResults.ResultCode = TaskResultCode.INTERNAL_ERROR;
                        taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.CLEAR_BIOS_PASSWORD_FAILURE;
                    }
                }
            }
            Log.write(LogLevel.DEBUG, "EXECUT-VBP3: Exiting with result code: " + taskResults.ResultCode);
            return bReturn;

        }

        /// <summary>
        /// Acts only if the result is still SUCCESS on entry, so a non-success code left by earlier
        /// steps makes it do nothing. The length is checked first; only a password within the
        /// limits is written, and only a SUCCESS write goes on to the locally-set check and the
        /// reboot verification.
        /// </summary>
        private void SetBIOSPassword(IWSManClient wsmanClient, Connection connection, string passwordName, string minName, string maxName, string password, string scriptPath, ICollection<BIOSAttribute> biosAttributes, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-SBP1: Entering ");
            if (taskResults.ResultCode == TaskResultCode.SUCCESS)
            {
                int pwLength = password.Length;
                // Limits come from the snapshot's current values, falling back to 4 for the
                // minimum and BIOS_PASSWORD_DEFAULT_MAX_LENGTH for the maximum. Example: current
                // min 6 and max 0 means a 5-character password is rejected as too short, while a
                // 10-character one passes if 10 does not exceed the default maximum.
                int min = GetBIOSPasswordMinMaxLength(minName, 4, biosAttributes);
                int max = GetBIOSPasswordMinMaxLength(maxName, BIOS_PASSWORD_DEFAULT_MAX_LENGTH, biosAttributes);

                // Both bounds are inclusive: a password exactly min or max characters long is
                // accepted.
                if (pwLength < min || pwLength > max)
                {
                    taskResults.ResultCode = TaskResultCode.BIOS_PASSWORD_LENGTH;
                    taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.INVALID_PASSWORD_LENGTH;
                }
                else
                {
                    this.SetBIOSAttribute(connection, scriptPath, passwordName, password, true, true, biosAttributes, taskResults);

                    if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                    {
                        // Evaluated on the snapshot rather than a fresh enumeration; it decides
                        // which post-reboot check VerifySetBIOSPassword applies.
                        bool locallySet = this.WasPasswordSetLocally(connection, passwordName, biosAttributes);
                        this.VerifySetBIOSPassword(wsmanClient, connection, passwordName, locallySet, scriptPath, taskResults);
                    }
                    else if (taskResults.ResultCode == TaskResultCode.INTERNAL_ERROR)
                    {
                        // Only INTERNAL_ERROR gets the set-specific description; other failure
                        // codes keep the description the write set.
                        taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.SET_BIOS_PASSWORD_ERROR;
                    }

                }
            }
            Log.write(LogLevel.DEBUG, "EXECUT-SBP2: Exiting with result code: " + taskResults.ResultCode);
        }

        /// <summary>
        /// Reboots, waits and re-enumerates, then picks its check from locallySet. When the
        /// password had been set locally, success means the configurations attribute now has a
        /// non-empty current value; otherwise the password attribute must report IsSet "true". A
        /// failed reboot or enumeration returns false and leaves taskResults as those steps set it.
        /// </summary>
        private bool VerifySetBIOSPassword(IWSManClient wsmanClient, Connection connection, string passwordName, bool locallySet, string scriptPath, TaskResults taskResults)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-VSP1: Entering ");
            bool bReturn = false;
            if (this.RebootAfterBIOSPasswordChange(wsmanClient, connection, taskResults))
            {
                ICollection<BIOSAttribute> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
                if (biosAttributes != null)
                {
                    if (locallySet)
                    {
                        object currentValue = GetBIOSAttributePropertyValue(biosAttributes, BIOS_CONFIGURATIONS, BIOS_CURRENT_VALUE).CurrentValue;
                        // This is the reverse of the condition WasPasswordSetLocally tested: the
                        // configurations value that was null or empty before the set must now be
                        // non-empty.
                        bool isSet = currentValue != null && currentValue.ToString() != string.Empty;

                        if (isSet)
                        {
                            bReturn = true;
                            //successful set password with a local BIOS setting
                        }
                        else
                        {
                            Log.write(LogLevel.INFO, "EXECUT-VSP2: PASSWORD REJECTED (did not match locally set password)");
                            // The rejected password is cleared without a trust check or another
                            // reboot, using the fresh enumeration; the INTERNAL_ERROR and mismatch
                            // description set right after replace whatever that clear reported.
                            ClearBIOSPassword(wsmanClient, connection, passwordName, scriptPath, true, biosAttributes, taskResults);
                            taskResults.ResultCode = TaskResultCode.INTERNAL_ERROR;
                            taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.BIOS_PASSWORD_LOCAL_MISMATCH;
                        }
                    }
                    else
                    {
                        // check for isSet == "true"
                        string isSet = GetBIOSAttributePropertyValue(biosAttributes, passwordName, BIOS_IS_SET).IsSet;
                        // Any IsSet other than "true" after the reboot is reported as
                        // INTERNAL_ERROR with the rejected description; unlike the locally-set
                        // branch, no clear is attempted.
                        if (isSet == "true")
                        {
                            bReturn = true;
                        }
                        else
                        {
                            taskResults.ResultCode = TaskResultCode.INTERNAL_ERROR;
                            taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.BIOS_PASSWORD_REJECTED;
                        }
                    }
                }
            }
            Log.write(LogLevel.DEBUG, "EXECUT-VSP3: Exiting with result code: " + taskResults.ResultCode);
            return bReturn;
        }

        /// <summary>
        /// Reads an attribute's current value from the snapshot and converts it with ConvertToInt;
        /// a missing attribute is converted as null. Any converted value of 0 is replaced by
        /// defaultValue, so a limit the BIOS reports as 0 is never used as is.
        /// </summary>
        private int GetBIOSPasswordMinMaxLength(string attributeName, int defaultValue, ICollection<BIOSAttribute> biosAttributes)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-GML1: Entering attribute: " + attributeName);
            BIOSElements attribute = GetBIOSAttributePropertyValue(biosAttributes, attributeName, BIOS_CURRENT_VALUE);
            int nValue = ConvertToInt((attribute != null) ? attribute.CurrentValue : null);
            if (nValue == 0)
            {
                nValue = defaultValue;
            }
            Log.write(LogLevel.DEBUG, "Exiting EXECUT-GML2: with value: " + nValue);
            return nValue;
        }

        /// <summary>
        /// Returns true only when the snapshot shows the password as set while the configurations
        /// attribute has a null or empty current value. Example: IsSet "true" with an empty current
        /// value gives true; IsSet "false" gives false without reading the configurations attribute
        /// at all.
        /// </summary>
        private bool WasPasswordSetLocally(Connection connection, string passwordName, ICollection<BIOSAttribute> biosAttributes)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-WPS1: Entering ...");
            bool bReturn = false;
            if (GetBIOSAttributePropertyValue(biosAttributes, passwordName, BIOS_IS_SET).IsSet == "true")
            {
                object currentValue = GetBIOSAttributePropertyValue(biosAttributes, BIOS_CONFIGURATIONS, BIOS_CURRENT_VALUE).CurrentValue;
                bReturn = (currentValue == null || currentValue.ToString() == string.Empty);
            }

            Log.write(LogLevel.DEBUG, "EXECUT-WPS2: Exiting result: " + bReturn);
            return bReturn;
        }

        /// <summary>
        /// Reboots and, only when the reboot succeeds, blocks the calling thread for
        /// POST_REBOOT_SLEEP_TIME milliseconds so the next enumeration runs after the wait; the log
        /// divides by 1000 to show seconds. A failed reboot returns false at once, with no wait.
        /// </summary>
        private bool RebootAfterBIOSPasswordChange(IWSManClient wsmanClient, Connection connection, TaskResults taskResults)
        {
            bool bReturn = false;
            if (GracefulReboot(wsmanClient, connection, taskResults))
            {
                bReturn = true;

                Log.write(LogLevel.DEBUG, "EXECUT-RAB1: Entering post-reboot sleep phase ({0} seconds)...", POST_REBOOT_SLEEP_TIME/1000);
                Thread.Sleep(POST_REBOOT_SLEEP_TIME);
                Log.write(LogLevel.DEBUG, "EXECUT-RAB2: Exiting post-reboot sleep phase");
            }

            return bReturn;
        }
        ////////////////////////////////////////////////////////////////
        // Query Provisioning
        ////////////////////////////////////////////////////////////////
        public TaskResults QueryProvisioning(Connection connection, SystemInfo systemInfo, ProvisioningInfo provisioningInfo)
        {
            // Fills systemInfo first and reads provisioning only if that succeeds. A missing
            // client gives CLIENT_UNAVAILABLE and a failed system query INTERNAL_ERROR; in both
            // cases provisioningInfo is not touched by this method, not even reset to defaults.
            Log.write(LogLevel.DEBUG, "EXECUT-QPN1: Entering with connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString());

            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);
            IWSManClient wsmanClient = GetWsManClient(connection);

            if (wsmanClient != null)
            {
                if (querySystemInfo(wsmanClient, systemInfo))
                {
                    GetProvisioningInfo(wsmanClient, provisioningInfo, taskResults);
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.INTERNAL_ERROR;
                    taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.CLIENT_UNAVAILABLE;
                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.DEBUG, "EXECUT-QPN2: Exiting with taskResults : " + taskResults.ToString());
            return taskResults;
        }

        /// <summary>
        /// Resets provisioningInfo to defaults, then tries two sources. First it follows the
        /// setup-and-configuration service to its provisioning record log through CIM_UseOfLog, and
        /// from the log to its audit records through CIM_LogManagesRecord, reading only the first
        /// record. If no log is associated it falls back to the service's
        /// GetProvisioningAuditRecord method. A missing service, an empty record list and a failed
        /// fallback each set a different failure code, while the defaults stay filled in.
        /// </summary>
        private void GetProvisioningInfo(IWSManClient wsmanClient, ProvisioningInfo provisioningInfo, TaskResults taskResults)
        {
            // Set up query filters
            AMT_SetupAndConfigurationService amtSetupAndConfigurationService = (AMT_SetupAndConfigurationService) GetCIMService(wsmanClient, typeof(AMT_SetupAndConfigurationService));
            // Called before the service check so every path, failures included, leaves the default
            // values rather than whatever the caller passed in.
            this.InitProvisioningInfo(provisioningInfo);
            if (amtSetupAndConfigurationService != null)
            {
                
                //Check if data is log or audit
                IPS_ProvisioningRecordLog provisioningLog = null;
                // A null result means no log is associated with the service, which sends control
                // to the fallback branch below.
                provisioningLog = (IPS_ProvisioningRecordLog)AMTUtils.AssociationTraversalTypedUtils.GetAssociated(wsmanClient, amtSetupAndConfigurationService.Reference, typeof(IPS_ProvisioningRecordLog), typeof(CIM_UseOfLog));

                if(provisioningLog != null)
                {
                    //Get List of Provisioning records
                    Collection<CimBase> auditRecords = AMTUtils.AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, provisioningLog.Reference, typeof(IPS_ProvisioningAuditRecord), typeof(CIM_LogManagesRecord));
                    
                    //Check if provisioning is set
                    if (auditRecords != null && auditRecords.Count > 0)
                    {
                        if(auditRecords.Count > 0)
                        {
                            // Only the first record is used; the branch is chosen by its runtime
                            // type and the first matching check wins. A record of none of these
                            // four types leaves the defaults and SUCCESS.
                            CimBase auditRecord = auditRecords[0];
                            // Get provisioning info based on provisioning mode specific class
                            if (auditRecord is IPS_TLSProvisioningRecord)
                            {
                                IPS_TLSProvisioningRecord tlsProvisionRecord = auditRecord as IPS_TLSProvisioningRecord;
                                GetTLSProvisioning(tlsProvisionRecord, provisioningInfo);
                            }
                            else if (auditRecord is IPS_ManualProvisioningRecord)
                            {
                                IPS_ManualProvisioningRecord manualProvisionRecord = auditRecord as IPS_ManualProvisioningRecord;
                                GetManualProvisioning(manualProvisionRecord, provisioningInfo);
                            }
                            else if (auditRecord is IPS_ClientProvisioningRecord)
                            {
                                IPS_ClientProvisioningRecord clientProvisionRecord = auditRecord as IPS_ClientProvisioningRecord;
                                GetClientProvisioning(clientProvisionRecord, provisioningInfo);
                            }
                            else if (auditRecord is IPS_AdminProvisioningRecord)
                            {
                                IPS_AdminProvisioningRecord adminProvisionRecord = auditRecord as IPS_AdminProvisioningRecord;
                                GetAdminProvisioning(adminProvisionRecord, provisioningInfo);
                            }

                        }
                    }
                    else //Data available in Log, but query not set for IPS_ProvisioningAuditRecord
                    {
                        // The log exists but yields no audit records; this is reported as
                        // INTERNAL_ERROR, distinct from the COMMAND_FAILED of the fallback branch.
                        taskResults.ResultCode = TaskResultCode.INTERNAL_ERROR;
                        taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.PROVISIONING_ACCESS_ERROR;
                        Log.write(LogLevel.INFO, "EXECUT-GPF1: Unable to access IPS_ProvisioningAuditRecord for host: " + wsmanClient.Connection.Host);
                    }
                }
                else //Query for IPS_ProvisioningRecordLog failed
                {
                    // Only the fallback's failure is reported here; on success it has already
                    // written provisioningInfo itself.
                    if (!this.GetProvisioningAuditRecord(amtSetupAndConfigurationService, provisioningInfo, taskResults))
                    {
                        taskResults.ResultCode = TaskResultCode.COMMAND_FAILED;
                        taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.PROVISIONING_ACCESS_ERROR;
                        Log.write(LogLevel.INFO, "EXECUT-GPF2: Unable to access provisioning information for host: " + wsmanClient.Connection.Host);
                    }
                }
            }
            else
            {
                // A null service is reported as a lost connection under CLIENT_UNAVAILABLE.
                taskResults.ResultCode = TaskResultCode.CLIENT_UNAVAILABLE;
                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.LOST_CONNECTION;
                Log.write(LogLevel.INFO, "EXECUT-GPF3: Unable to access AMT_SetupAndConfigurationService for host: " + wsmanClient.Connection.Host);
            }
        }


        /// <summary>
        /// Reads the provisioning record through AMT_SetupAndConfigurationService.GetProvisioningAuditRecord
        /// (firmware that has no provisioning record log). Returns false when the call fails.
        /// </summary>
        private bool GetProvisioningAuditRecord(AMT_SetupAndConfigurationService setupAndConfigurationService, ProvisioningInfo provisioningInfo, TaskResults taskResults)
        {
            byte tlsMode = 0;
            bool dns = false;
            bool hostInitiated = false;
            string fqdn = string.Empty;
            byte hashAlgorithm = 0;
            byte[] hashData = null;
            string[] caCertificateSerials = null;
            bool additionalCaSerials = false;
            bool isDefault = false;
            bool timeValidityPass = false;
            uint ipAddress = 0;
            uint provisioningTime = 0;

            try
            {
                // Any exception from the call returns false before provisioningInfo is touched, so
                // the caller's defaults stay in place and it reports COMMAND_FAILED.
                setupAndConfigurationService.GetProvisioningAuditRecord(out tlsMode, out dns, out hostInitiated, out fqdn, out hashAlgorithm, out hashData, out caCertificateSerials, out additionalCaSerials, out isDefault, out timeValidityPass, out ipAddress, out provisioningTime);
            }
            catch (Exception exception)
            {
                Log.write(LogLevel.ERROR, exception, "EXECUT-GAR1: ");
                return false;
            }

            // ProvisioningMode 1 and 2 are the TLS modes (PKI and PSK) of a remote configuration.
            try
            {
                // Reading the property is guarded so an exception leaves Unknown instead of
                // aborting the rest of the copy.
                switch (setupAndConfigurationService.ProvisioningMode)
                {
                    case 1: provisioningInfo.Mode = ProvisioningInfo.ProvisioningMode.PKI; break;
                    case 2: provisioningInfo.Mode = ProvisioningInfo.ProvisioningMode.PSK; break;
                    default: provisioningInfo.Mode = ProvisioningInfo.ProvisioningMode.Unknown; break;
                }
            }
            catch
            {
                provisioningInfo.Mode = ProvisioningInfo.ProvisioningMode.Unknown;
            }

            // Every field is overwritten from here on, so a value the call returned empty, such as
            // the FQDN, shows as empty instead of the "n/a" default.
            provisioningInfo.IpAddress = ConvertToIP4Address(ipAddress);
            provisioningInfo.Fqdn = fqdn;
            provisioningInfo.ProvDT = ConvertUnixToDateTime(provisioningTime);
            provisioningInfo.Dns = dns;
            provisioningInfo.HostInitiated = hostInitiated;
            provisioningInfo.HashData = ConvertToHexString(hashData);
            // Enum.ToObject accepts any byte, so a hash type the enum does not define is stored as
            // that raw number rather than raising an error.
            provisioningInfo.hashAlgorithm = (ProvisioningInfo.HashAlgorithm)Enum.ToObject(typeof(ProvisioningInfo.HashAlgorithm), hashAlgorithm);
            provisioningInfo.IsDefault = isDefault;
            provisioningInfo.TimeValidityPass = timeValidityPass;

            // Serials are formatted one by one with FormatHexString and joined by single spaces, a
            // separator being added only once the string is non-empty. Example: two serials give
            // the two formatted values separated by one space; an empty array leaves an empty
            // string in place of "n/a".
            provisioningInfo.CaSerialNumber = string.Empty;
            foreach (string caCertificateSerial in caCertificateSerials)
            {
                if (provisioningInfo.CaSerialNumber != string.Empty)
                {
                    provisioningInfo.CaSerialNumber += " ";
                }
                provisioningInfo.CaSerialNumber += FormatHexString(caCertificateSerial);
            }

            return true;
        }

        /// <summary>
        /// The values a report shows when no provisioning record can be read.
        /// </summary>
        private void InitProvisioningInfo(ProvisioningInfo provisioningInfo)
        {
            provisioningInfo.Mode = ProvisioningInfo.ProvisioningMode.Unknown;
            provisioningInfo.IpAddress = "n/a";
            provisioningInfo.Fqdn = "n/a";
            // The default provisioning time is the moment of the query, not a sentinel value.
            provisioningInfo.ProvDT = DateTime.Now;
            provisioningInfo.Dns = false;
            provisioningInfo.HostInitiated = false;
            provisioningInfo.HashData = "n/a";
            provisioningInfo.hashAlgorithm = ProvisioningInfo.HashAlgorithm.Unknown;
            provisioningInfo.IsDefault = false;
            provisioningInfo.CaSerialNumber = "n/a";
            provisioningInfo.TimeValidityPass = false;
        }

        /// <summary>
        /// Copies each field of a TLS provisioning record only when its Exist flag is set, so any
        /// property the record lacks keeps the default from InitProvisioningInfo. A TLS mode other
        /// than 1 (PKI) or 2 (PSK) leaves Mode at Unknown.
        /// </summary>
        private static void GetTLSProvisioning(IPS_TLSProvisioningRecord provisioningRecord, ProvisioningInfo provisioningInfo)
        {
            if (provisioningRecord.ProvisioningTLSModeExist)
            {
                switch ((int)provisioningRecord.ProvisioningTLSMode)
                {
                    case 1: provisioningInfo.Mode = ProvisioningInfo.ProvisioningMode.PKI; break;
                    case 2: provisioningInfo.Mode = ProvisioningInfo.ProvisioningMode.PSK; break;
                }
            }

            if (provisioningRecord.ProvServerIPExist)
            {
                // Every occurrence of Ip4Mapped is removed from the server address text before it
                // is stored.
                provisioningInfo.IpAddress = provisioningRecord.ProvServerIP.Replace(Ip4Mapped, "");
            }

            if (provisioningRecord.ProvServerFQDNExist)
            {
                provisioningInfo.Fqdn = provisioningRecord.ProvServerFQDN;
            }

            if (provisioningRecord.CreationTimeStampExist)
            {
                // The record readers convert CreationTimeStamp with ConvertCimDateTime, whereas
                // the fallback path converts a Unix time value.
                provisioningInfo.ProvDT = ConvertCimDateTime(provisioningRecord.CreationTimeStamp);
            }

            if (provisioningRecord.SecureDNSExist)
            {
                provisioningInfo.Dns = provisioningRecord.SecureDNS;
            }

            if (provisioningRecord.HostInitiatedExist)
            {
                provisioningInfo.HostInitiated = provisioningRecord.HostInitiated;
            }

            if (provisioningRecord.SelectedHashDataExist)
            {
                provisioningInfo.HashData = ConvertToHexString(provisioningRecord.SelectedHashData);
            }

            if (provisioningRecord.SelectedHashTypeExist)
            {
                // As in the fallback path, any numeric hash type is cast into the enum without a
                // range check.
                provisioningInfo.hashAlgorithm = (ProvisioningInfo.HashAlgorithm)Enum.ToObject(typeof(ProvisioningInfo.HashAlgorithm), provisioningRecord.SelectedHashType);
            }

            if (provisioningRecord.HashIsOemDefaultExist)
            {
                provisioningInfo.IsDefault = provisioningRecord.HashIsOemDefault;
            }

            if (provisioningRecord.CaCertificateSerialsExist)
            {
                // The record's serial list is passed to FormatHexString in one call, where the
                // fallback path formats and space-joins serials one at a time.
                provisioningInfo.CaSerialNumber = FormatHexString(provisioningRecord.CaCertificateSerials);
            }

            if (provisioningRecord.IsTimeValidExist)
            {
                provisioningInfo.TimeValidityPass = provisioningRecord.IsTimeValid;
            }
        }

        /// <summary>
        /// A manual record sets Mode to Manual and may supply a creation time; every other field
        /// keeps its default.
        /// </summary>
        private static void GetManualProvisioning(IPS_ManualProvisioningRecord provisioningRecord, ProvisioningInfo provisioningInfo)
        {
            provisioningInfo.Mode = ProvisioningInfo.ProvisioningMode.Manual;

            if (provisioningRecord.CreationTimeStampExist)
            {
                provisioningInfo.ProvDT = ConvertCimDateTime(provisioningRecord.CreationTimeStamp);
            }
        }

        /// <summary>
        /// A client record sets Mode to HostBased and can supply the creation time, hash algorithm
        /// and certificate hash; server address, FQDN, DNS flag and CA serials keep their defaults.
        /// </summary>
        private static void GetClientProvisioning(IPS_ClientProvisioningRecord provisioningRecord, ProvisioningInfo provisioningInfo)
        {
            provisioningInfo.Mode = ProvisioningInfo.ProvisioningMode.HostBased;

            if (provisioningRecord.CreationTimeStampExist)
            {
                provisioningInfo.ProvDT = ConvertCimDateTime(provisioningRecord.CreationTimeStamp);
            }

            // 2 is MD5, which the report has no member for; 3 is SHA-256.
            if (provisioningRecord.HashAlgorithmExist)
            {
                // Any algorithm value other than 2 or 3 leaves hashAlgorithm at its Unknown
                // default.
                if (provisioningRecord.HashAlgorithm == 2)
                {
                    provisioningInfo.hashAlgorithm = ProvisioningInfo.HashAlgorithm.Unknown;
                }
                else if (provisioningRecord.HashAlgorithm == 3)
                {
                    provisioningInfo.hashAlgorithm = ProvisioningInfo.HashAlgorithm.SHA_2_256;
                }
            }

            if (provisioningRecord.ProvCertificateHashExist)
            {
                provisioningInfo.HashData = ConvertToHexString(provisioningRecord.ProvCertificateHash);
            }
        }

        /// <summary>
        /// An admin record sets Mode to Admin and reads the same hash, DNS, OEM-default and
        /// CA-serial fields as the TLS reader, but none of the server IP, FQDN, host-initiated or
        /// time-validity fields, so those keep their defaults.
        /// </summary>
        private static void GetAdminProvisioning(IPS_AdminProvisioningRecord provisioningRecord, ProvisioningInfo provisioningInfo)
        {
            provisioningInfo.Mode = ProvisioningInfo.ProvisioningMode.Admin;

            if (provisioningRecord.CreationTimeStampExist)
            {
                provisioningInfo.ProvDT = ConvertCimDateTime(provisioningRecord.CreationTimeStamp);
            }

            if (provisioningRecord.SecureDNSExist)
            {
                provisioningInfo.Dns = provisioningRecord.SecureDNS;
            }

            if (provisioningRecord.SelectedHashDataExist)
            {
                provisioningInfo.HashData = ConvertToHexString(provisioningRecord.SelectedHashData);
            }

            if (provisioningRecord.SelectedHashTypeExist)
            {
                provisioningInfo.hashAlgorithm = (ProvisioningInfo.HashAlgorithm)Enum.ToObject(typeof(ProvisioningInfo.HashAlgorithm), provisioningRecord.SelectedHashType);
            }

            if (provisioningRecord.HashIsOemDefaultExist)
            {
                provisioningInfo.IsDefault = provisioningRecord.HashIsOemDefault;
            }

            if (provisioningRecord.CaCertificateSerialsExist)
            {
                provisioningInfo.CaSerialNumber = FormatHexString(provisioningRecord.CaCertificateSerials);
            }
        }
        
        
	}
}
