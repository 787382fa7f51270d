/*
 * Adds BIOS password handling, Intel AMT power-package configuration and provisioning queries to
 * the task executor. Each operation threads one TaskResults object through its helpers: the object
 * starts at SUCCESS, and any step can downgrade its code and description. Later steps check that
 * code before they run. BIOS password work reads attribute collections returned as PowerShell
 * objects and writes values through SetBIOSAttribute. A change is verified by a graceful reboot, a
 * fixed sleep, then a fresh enumeration of the attributes. The power-package and provisioning
 * paths walk CIM associations through the WS-Management client.
 */
using System;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Management.Automation.Runspaces;

using Intel.Manageability;
using Intel.Manageability.WSManagement;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;

using Torritix.SccmPlugin.AMTPlugin.Data.Settings.Connection;

using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Data.Reports.Provisioning;

using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

using Torritix.SccmPlugin.AMTPlugin.Execution.AMTUtils;

namespace Torritix.SccmPlugin.AMTPlugin.Execution.Executor
{
    internal partial class TaskExecutor : ITaskExecutor
    {
        #region Private Methods

        /// <summary>
        /// Verifies that the non-zero specified password min & specified password max lengths
        /// correctly match the corresponding BIOS password lengths.
        /// If not, then set the appropriate failure result code.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="configuration"></param>
        /// <param name="taskResults"></param>
        /// <returns></returns>
        private bool VerifyBIOSPasswordLengths(
            Connection connection, ConfigureBIOSPassword configuration, TaskResults taskResults)
        {
            // Starts at true; any missing or differing min/max value sets it to false, so one
            // mismatch is enough to fail the whole check.
            Log.write(LogLevel.DEBUG, "Entering VerifyBIOSPasswordLengths...");

            bool result = true;

            // Reads the pending-value property rather than the current value, so the comparison is
            // against what was just requested, not what the BIOS currently enforces.
            ICollection<PSObject> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
            if (biosAttributes != null)
            {
                // Only pairs whose LengthSet flag is on are checked; if neither flag is set,
                // result stays true and the method succeeds without comparing anything.
                if (configuration.AdminPasswordLengthSet)
                {
                    object adminPwdMin = GetBIOSAttributePropertyValue(
                        biosAttributes, BIOS_ADMIN_PASSWORD_MIN, BIOS_PENDING_VALUE);
                    object adminPwdMax = GetBIOSAttributePropertyValue(
                        biosAttributes, BIOS_ADMIN_PASSWORD_MAX, BIOS_PENDING_VALUE);

                    // A null attribute counts as a mismatch, and the short-circuit keeps ToString
                    // off a null value. Example: configured admin min 8, max 32, pending "8" and
                    // "20" passes this test but fails the max test below.
                    if ((adminPwdMin == null) || (ConvertToInt(adminPwdMin.ToString()) != configuration.AdminPasswordMin))
                    {
                        result = false;
                    }
                    if ((adminPwdMax == null) || (ConvertToInt(adminPwdMax.ToString()) != configuration.AdminPasswordMax))
                    {
                        result = false;
                    }
                }

                if (configuration.SystemPasswordLengthSet)
                {
                    object systemPwdMin = GetBIOSAttributePropertyValue(
                        biosAttributes, BIOS_SYSTEM_PASSWORD_MIN, BIOS_PENDING_VALUE);
                    object systemPwdMax = GetBIOSAttributePropertyValue(
                        biosAttributes, BIOS_SYSTEM_PASSWORD_MAX, BIOS_PENDING_VALUE);

                    if ((systemPwdMin == null) || (ConvertToInt(systemPwdMin.ToString()) != configuration.SystemPasswordMin))
                    {
                        result = false;
                    }
                    if ((systemPwdMax == null) || (ConvertToInt(systemPwdMax.ToString()) != configuration.SystemPasswordMax))
                    {
                        result = false;
                    }
                }

                // The failure code and description are written once, after all comparisons, so
                // several mismatches still produce one result.
                if (!result)
                {
                    taskResults.ResultCode = TaskResultCode.UNKNOWN_FAILURE;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.BIOS_VERIFICATION_FAILURE;
                }
            }
            else
            {
                // No attribute collection means false, and this method leaves taskResults as the
                // enumeration call left it.
                result = false;
            }

            Log.write(LogLevel.DEBUG, "Exiting VerifyBIOSPasswordLengths with result: " + result);
            return result;
        }

        /// <summary>
        /// Clears the BIOS password corresponding to the given BIOS attribute name.
        /// </summary>
        /// <param name="wsmanClient"></param>
        /// <param name="connection"></param>
        /// <param name="passwordName"></param>
        /// <param name="scriptPath"></param>
        /// <param name="ignoreTrust"></param>
        /// <param name="taskResults"></param>
        private void ClearBIOSPassword(IWSManClient wsmanClient, Connection connection, string passwordName, string scriptPath,
            bool ignoreTrust, ICollection<PSObject> biosAttributes, TaskResults taskResults)
        {
            // Clearing is done by writing an empty string to the password attribute. With
            // ignoreTrust true, both the trust check and the reboot-and-verify step are skipped,
            // which is how VerifySetBIOSPassword rolls back a rejected password.
            Log.write(LogLevel.DEBUG, "Entering ClearBIOSPassword...");

            // Ensure a trust relationship, else we can't set the BIOS password.
            if (ignoreTrust || DoesTrustRelationshipExist(biosAttributes))
            {
                // The new value is an empty string, passed with the same two true flags that
                // SetBIOSPassword uses.
                SetBIOSAttribute(connection, scriptPath, passwordName, string.Empty, true, true, biosAttributes, taskResults);

                // Verification reboots the machine, so it runs only after a successful write and
                // only when trust was actually checked.
                if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                {
                    if (!ignoreTrust)
                    {
                        // Verify that the password was cleared
                        VerifyBIOSPasswordCleared(wsmanClient, connection, passwordName, taskResults);
                    }
                }
                else if (taskResults.ResultCode == TaskResultCode.UNKNOWN_FAILURE)
                {
                    // Only an UNKNOWN_FAILURE gets its description replaced; any other failure
                    // code keeps the description SetBIOSAttribute wrote.
                    taskResults.ResultDescription = Properties.ResultDescription.Default.CLEAR_BIOS_PASSWORD_ERROR;
                }
            }
            else
            {
                // Without a trust relationship nothing is written, and the result reports the
                // command as not executed.
                taskResults.ResultCode = TaskResultCode.COMMAND_NOT_EXECUTED;
                taskResults.ResultDescription = Properties.ResultDescription.Default.NO_BIOS_TRUST;
            }

            Log.write(LogLevel.DEBUG, "Exiting ClearBIOSPassword with result code: " + taskResults.ResultCode);
        }

        /// <summary>
        /// Returns true if the given password was successfully cleared, false otherwise.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="passwordAttribute"></param>
        /// <param name="taskResults"></param>
        private bool VerifyBIOSPasswordCleared(IWSManClient wsmanClient, Connection connection, string passwordName,
            TaskResults taskResults)
        {
            // Reboots, re-enumerates the attributes, and reports cleared only when the password's
            // IsSet property reads exactly "false". If the reboot or the enumeration fails, it
            // returns false without setting a code of its own.
            Log.write(LogLevel.DEBUG, "Entering VerifyBIOSPasswordCleared...");

            bool cleared = false;
            if (RebootAfterBIOSPasswordChange(wsmanClient, connection, taskResults))
            {
                ICollection<PSObject> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
                if (biosAttributes != null)
                {
                    // This is an ordinal, case-sensitive string comparison, so any text other than
                    // "false", such as "False", is treated as not cleared.
                    if (GetBIOSAttributePropertyValue(biosAttributes, passwordName, BIOS_IS_SET).ToString() == "false")
                    {
                        cleared = true;
                    }
                    else
                    {
                        Log.write(LogLevel.ERROR, "{0} was NOT cleared", passwordName);
                        taskResults.ResultCode = TaskResultCode.UNKNOWN_FAILURE;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.CLEAR_BIOS_PASSWORD_FAILURE;
                    }
                }
            }

            Log.write(LogLevel.DEBUG, "Exiting VerifyBIOSPasswordCleared with result code: " + taskResults.ResultCode);
            return cleared;
        }

        /// <summary>
        /// Sets the BIOS password corresponding to the given password name.
        /// </summary>
        /// <param name="wsmanClient"></param>
        /// <param name="connection"></param>
        /// <param name="passwordName"></param>
        /// <param name="minName"></param>
        /// <param name="maxName"></param>
        /// <param name="password"></param>
        /// <param name="scriptPath"></param>
        /// <param name="taskResults"></param>
        private void SetBIOSPassword(IWSManClient wsmanClient, Connection connection, string passwordName, string minName,
            string maxName, string password, string scriptPath, ICollection<PSObject> biosAttributes, TaskResults taskResults)
        {
            // Does nothing unless the result is still SUCCESS on entry, so a failure from an
            // earlier step stops the password write.
            Log.write(LogLevel.DEBUG, "Entering SetBIOSPassword");

            if (taskResults.ResultCode == TaskResultCode.SUCCESS)
            {
                int pwdLength = password.Length;
                // The bounds come from the BIOS's current min/max attributes. A missing or zero
                // value falls back to 4 for the minimum and BIOS_PASSWORD_DEFAULT_MAX_LENGTH for
                // the maximum.
                int pwdMinLength = GetBIOSPasswordMinMaxLength(minName, 4, biosAttributes);
                int pwdMaxLength = GetBIOSPasswordMinMaxLength(maxName, BIOS_PASSWORD_DEFAULT_MAX_LENGTH, biosAttributes);

                // Both bounds are inclusive. Example: with the minimum falling back to 4, a
                // 3-character password gives INVALID_PASSWORD_LENGTH and SetBIOSAttribute is never
                // called.
                if ((pwdLength < pwdMinLength) || (pwdLength > pwdMaxLength))
                {
                    taskResults.ResultCode = TaskResultCode.INVALID_PASSWORD_LENGTH;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.INVALID_PASSWORD_LENGTH;
                }
                else
                {
                    SetBIOSAttribute(connection, scriptPath, passwordName, password, true, true, biosAttributes, taskResults);

                    // The locally-set flag is computed from the biosAttributes collection passed
                    // in, not from a fresh enumeration. It then picks which check
                    // VerifySetBIOSPassword applies after the reboot.
                    if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                    {
                        // Verify that the password was set
                        bool locallySet = WasPasswordSetLocally(connection, passwordName, biosAttributes);
                        VerifySetBIOSPassword(wsmanClient, connection, passwordName, locallySet, scriptPath, taskResults);
                    }
                    else if (taskResults.ResultCode == TaskResultCode.UNKNOWN_FAILURE)
                    {
                        // As in ClearBIOSPassword, only an UNKNOWN_FAILURE gets the
                        // password-specific description.
                        taskResults.ResultDescription = Properties.ResultDescription.Default.SET_BIOS_PASSWORD_ERROR;
                    }
                }
            }

            Log.write(LogLevel.DEBUG, "Exiting SetBIOSPassword with result code: " + taskResults.ResultCode);
        }

        /// <summary>
        /// Verifies that the password was successfully set.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="passwordName"></param>
        /// <param name="locallySet"></param>
        /// <param name="taskResults"></param>
        private bool VerifySetBIOSPassword(IWSManClient wsmanClient, Connection connection, string passwordName,
            bool locallySet, string scriptPath, TaskResults taskResults)
        {
            // Reboots, re-enumerates, and applies one of two checks. For a locally set password,
            // success requires a non-empty BIOS_CONFIGURATIONS current value. Otherwise, success
            // requires the password's IsSet property to read "true".
            Log.write(LogLevel.DEBUG, "Entering VerifySetBIOSPassword");

            bool success = false;

            if (RebootAfterBIOSPasswordChange(wsmanClient, connection, taskResults))
            {
                ICollection<PSObject> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
                if (biosAttributes != null)
                {
                    if (locallySet)
                    {
                        object biosConfigAttr = GetBIOSAttributePropertyValue(biosAttributes, BIOS_CONFIGURATIONS, BIOS_CURRENT_VALUE);
                        // Null and empty values both count as a mismatch here.
                        bool localPasswordMatch = biosConfigAttr != null && biosConfigAttr.ToString() != string.Empty;

                        if (localPasswordMatch)
                        {
                            success = true;
                        }
                        else
                        {
                            Log.write(LogLevel.ERROR, "PASSWORD REJECTED (did not match locally set password)");
                            // Rolls back a rejected password with ignoreTrust true, so no trust
                            // check and no second reboot are done during the rollback.
                            ClearBIOSPassword(wsmanClient, connection, passwordName, scriptPath, true,
                                biosAttributes, taskResults);
                            // Written after the rollback, so this code and description replace
                            // whatever ClearBIOSPassword left, whether or not the rollback
                            // succeeded.
                            taskResults.ResultCode = TaskResultCode.UNKNOWN_FAILURE;
                            taskResults.ResultDescription = Properties.ResultDescription.Default.BIOS_PASSWORD_LOCAL_MISMATCH;
                        }
                    }
                    else
                    {
                        // Another exact, case-sensitive string comparison, this time against
                        // "true".
                        bool isSet = GetBIOSAttributePropertyValue(biosAttributes, passwordName, BIOS_IS_SET).ToString() == "true";
                        if (isSet)
                        {
                            success = true;
                        }
                        else
                        {
                            taskResults.ResultCode = TaskResultCode.UNKNOWN_FAILURE;
                            taskResults.ResultDescription = Properties.ResultDescription.Default.BIOS_PASSWORD_REJECTED;
                        }
                    }
                }
            }

            Log.write(LogLevel.DEBUG, "Exiting VerifySetBIOSPassword with result code: " + taskResults.ResultCode);
            return success;
        }

        /// <summary>
        /// Gets the min or max length associated with the given password.
        /// </summary>
        /// <param name="passwordMinName"></param>
        /// <param name="results"></param>
        private int GetBIOSPasswordMinMaxLength(string attributeName, int defaultValue, ICollection<PSObject> biosAttributes)
        {
            // Convert.ToString turns a null property value into an empty string instead of
            // throwing. A zero from ConvertToInt is replaced by defaultValue. Example: "12" yields
            // 12, and "0" yields defaultValue.
            Log.write(LogLevel.DEBUG, "Entering GetBIOSPasswordMinMaxLength for attribute: " + attributeName);

            int pwdLength = ConvertToInt(Convert.ToString(GetBIOSAttributePropertyValue(biosAttributes, attributeName, BIOS_CURRENT_VALUE)));
            if (pwdLength == 0)
            {
                pwdLength = defaultValue;
            }

            Log.write(LogLevel.DEBUG, "Exiting GetBIOSPasswordMinMaxLength with value: " + pwdLength);
            return pwdLength;
        }

        /// <summary>
        /// Returns true if the given password is set without a corresponding
        /// BIOS configuration with a (non-empty) current value.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="passwordAttribute"></param>
        private bool WasPasswordSetLocally(
            Connection connection, string passwordName, ICollection<PSObject> biosAttributes)
        {
            // True only when the password's IsSet reads "true" and BIOS_CONFIGURATIONS has a null
            // or empty current value. Whatever state the collection holds is the state this method
            // judges.
            Log.write(LogLevel.DEBUG, "Entering WasPasswordSetLocally...");

            bool locallySet = false;
            if (GetBIOSAttributePropertyValue(biosAttributes, passwordName, BIOS_IS_SET).ToString() == "true")
            {
                object biosCurrentValue = GetBIOSAttributePropertyValue(biosAttributes, BIOS_CONFIGURATIONS, BIOS_CURRENT_VALUE);
                locallySet = (biosCurrentValue == null) || biosCurrentValue.ToString() == string.Empty;
            }

            Log.write(LogLevel.DEBUG, "Exiting WasPasswordSetLocally with result: " + locallySet);
            return locallySet;
        }

        /// <summary>
        /// Returns true if the BIOS supported this command and a successfull reboot was performed.
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="taskResults"></param>
        private bool RebootAfterBIOSPasswordChange(IWSManClient wsmanClient, Connection connection, TaskResults taskResults)
        {
            // Returns false without sleeping when GracefulReboot fails, and leaves taskResults as
            // that call set it.
            bool success = false;
            if (GracefulReboot(wsmanClient, connection, taskResults))
            {
                success = true;

                // POST_REBOOT_SLEEP_TIME is in milliseconds, since Thread.Sleep takes
                // milliseconds; it is divided by 1000 only for the log message.
                Log.write(LogLevel.DEBUG, "Entering post-reboot sleep phase ({0} seconds)...", POST_REBOOT_SLEEP_TIME / 1000);
                // Blocks the calling thread for the whole interval, so the next enumeration is not
                // attempted until the sleep ends.
                System.Threading.Thread.Sleep(POST_REBOOT_SLEEP_TIME);
                Log.write(LogLevel.DEBUG, "Exiting post-reboot sleep phase");
            }
            return success;
        }
        #endregion

        #region TaskExecutor Members

        /// <summary>
        /// Picks a power-scheme GUID from a lookup table chosen by machine type, checks it against
        /// firmware limits, and applies it only if the result is still SUCCESS.
        /// </summary>
        public TaskResults ConfigureIntelManageability(Connection connection, SystemInfo systemInfo, 
            Data.Tasks.ConfigureIntelManageability configuration)
        {
            Log.write(LogLevel.DEBUG, "Entering ConfigureIntelManageability with connection: " + connection + Log.STR_DELIM +
                "systemInfo: " + systemInfo + Log.STR_DELIM + "configuration: " + configuration);

            // The result starts as SUCCESS; each branch below can only downgrade it.
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);

            // A null client means the host could not be reached, and the task ends as
            // LOST_CONNECTION.
            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
				string powerPackageGUID = string.Empty;
				// Notebooks use the mobile table; every other known machine type falls to the
				// desktop table in the next branch.
				if (systemInfo.MachineType == MachineType.Notebook)
				{
					int powerPackageKey = configuration.MobilePowerPackage;

					// A key that is not in the table is reported as NO_CONFIGURATION_CHANGE rather
					// than as an error.
					if (MobilePowerPackageGUIDs.ContainsKey(powerPackageKey))
					{
						// A key found in the table can still be refused here, depending on
						// firmware version.
						if (IsValidPowerPackage(systemInfo, powerPackageKey))
						{
							powerPackageGUID = MobilePowerPackageGUIDs[powerPackageKey];
						}
						else
						{
							taskResults.ResultCode = TaskResultCode.COMMAND_FUNCTION_NOT_SUPPORTED;
							taskResults.ResultDescription = Properties.ResultDescription.Default.UNSUPPORTED_POWER_PACKAGE;
							Log.write(LogLevel.DEBUG, "System does not support this power package");
						}
					}
					else
					{
						taskResults.ResultCode = TaskResultCode.NO_CONFIGURATION_CHANGE;
						taskResults.ResultDescription = Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;
						Log.write(LogLevel.DEBUG, "No change to configuration requested");
					}
				} 
				else if (systemInfo.MachineType != MachineType.Unknown)
				{
					// Unknown systems will be treated as desktops as the most likely scenario.
					int powerPackageKey = configuration.DesktopPowerPackage;

					if (DesktopPowerPackageGUIDs.ContainsKey(powerPackageKey))
					{
						if (IsValidPowerPackage(systemInfo, powerPackageKey))
						{
							powerPackageGUID = DesktopPowerPackageGUIDs[powerPackageKey];
						}
						else
						{
							taskResults.ResultCode = TaskResultCode.COMMAND_FUNCTION_NOT_SUPPORTED;
							taskResults.ResultDescription = Properties.ResultDescription.Default.UNSUPPORTED_POWER_PACKAGE;
							Log.write(LogLevel.DEBUG, "System does not support this power package");
						}
					}
					else
					{
						taskResults.ResultCode = TaskResultCode.NO_CONFIGURATION_CHANGE;
						taskResults.ResultDescription = Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;
						Log.write(LogLevel.DEBUG, "No change to configuration requested");
					}
				}
				else
				{
					// If the machine type is Unknown, abort the configuration.
					taskResults.ResultCode = TaskResultCode.UNKNOWN_FAILURE;
					taskResults.ResultDescription = Properties.ResultDescription.Default.UNIDENTIFIED_MACHINE_TYPE;
					Log.write(LogLevel.ERROR, "Unable to determine machine type");
				}
				

				// powerPackageGUID stays empty on every failing branch, and this check keeps the
				// empty GUID from ever reaching SetPowerPackage.
				if (taskResults.ResultCode == TaskResultCode.SUCCESS)
				{
					SetPowerPackage(wsmanClient, powerPackageGUID, taskResults);
				}
			}
            else
            {
                taskResults.ResultCode = TaskResultCode.LOST_CONNECTION;
                taskResults.ResultDescription = Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.DEBUG, "Exiting ConfigureIntelManageability with taskResults : " + taskResults.ToString());            

            return taskResults;
        }
		
        /// <summary>
        /// Any key is accepted on firmware older than version 6. From 6 onward only keys 1 and 5
        /// pass. Example: key 3 on version 6 firmware returns false, giving
        /// COMMAND_FUNCTION_NOT_SUPPORTED.
        /// </summary>
        private bool IsValidPowerPackage(SystemInfo systemInfo, int powerPackageKey)
        {
			bool result = true;

			if (IsFirmwareVersionAtLeast(systemInfo.FirmwareVersion, 6))
			{
				result = ((powerPackageKey == 1) || (powerPackageKey == 5));
			}

			return result;
        }
        
        /// <summary>
        /// Finds the AMT instance, lists its AMT_SystemPowerScheme settings linked through
        /// CIM_ElementSettingData, and calls SetPowerScheme on the scheme whose GUID matches.
        /// </summary>
        private static void SetPowerPackage(IWSManClient wsmanClient, string powerPackageGUID, TaskResults taskResults)
        {
            string errorMsg = string.Empty;

            CimReference amtRef = AssociationTraversalTypedUtils.DiscoverIntelAMT(wsmanClient, out errorMsg);

            if (amtRef != null)
            {
                // A null or empty collection is reported as NO_POWER_PACKAGES, which is separate
                // from having schemes where none match.
                Collection<CimBase> powerSchemeAssocs = AssociationTraversalTypedUtils.EnumerateAssociated(
                    wsmanClient, amtRef, typeof(AMT_SystemPowerScheme), typeof(CIM_ElementSettingData));
                
                if ((powerSchemeAssocs != null) && (powerSchemeAssocs.Count > 0))
                {
                    bool found = false;
                    // The foreach casts each enumerated element to AMT_SystemPowerScheme.
                    foreach (AMT_SystemPowerScheme pwrScheme in powerSchemeAssocs)
                    {
                        // Ordinal string equality, so the table GUID must match SchemeGUID
                        // exactly, including case.
                        if (pwrScheme.SchemeGUID == powerPackageGUID)
                        {
                            pwrScheme.SetPowerScheme();
                            found = true;
                            // Stops at the first match, so at most one scheme is applied.
                            break;
                        }
                    }

                    if (!found)
                    {
                        taskResults.ResultCode = TaskResultCode.COMMAND_FUNCTION_NOT_SUPPORTED;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.UNSUPPORTED_POWER_PACKAGE;
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.COMMAND_FUNCTION_NOT_SUPPORTED;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.NO_POWER_PACKAGES;
                    Log.write(LogLevel.DEBUG, "No AMT_SystemPowerScheme object found for host: " + wsmanClient.Connection.Host);
                }
            }
            else
            {
                // A failed AMT discovery is reported as UNKNOWN_FAILURE, paired with the
                // LOST_CONNECTION description.
                taskResults.ResultCode = TaskResultCode.UNKNOWN_FAILURE;
                taskResults.ResultDescription = Properties.ResultDescription.Default.LOST_CONNECTION;
            }
        }

        /// <summary>
        /// Fills the caller-owned systemInfo and provisioningInfo objects in place; the returned
        /// TaskResults carries only the outcome.
        /// </summary>
        public TaskResults QueryProvisioning(
            Connection connection, SystemInfo systemInfo, ProvisioningInfo provisioningInfo)
        {
            Log.write(LogLevel.DEBUG, "Entering QueryProvisioning with connection: " + connection + Log.STR_DELIM +
                "systemInfo: " + systemInfo);

            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);

            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                // Provisioning data is read only after querySystemInfo succeeds.
                if (querySystemInfo(wsmanClient, systemInfo))
                {
                    GetProvisioningInfo(wsmanClient, provisioningInfo, taskResults);
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.UNKNOWN_FAILURE;
                    taskResults.ResultDescription = Properties.ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                }
            }
            else
            { 
               taskResults.ResultCode = TaskResultCode.LOST_CONNECTION;
               taskResults.ResultDescription = Properties.ResultDescription.Default.CLIENT_UNAVAILABLE; 
            }

            Log.write(LogLevel.DEBUG, "Exiting QueryProvisioning with taskResults : " + taskResults.ToString());

            return taskResults;
        }

        /// <summary>
        /// Follows a chain of CIM links: the setup-and-configuration service, then its record log
        /// through CIM_UseOfLog, then the audit records through CIM_LogManagesRecord.
        /// </summary>
        private void GetProvisioningInfo(IWSManClient wsmanClient,
            ProvisioningInfo provisioningInfo, TaskResults taskResults)
        {
            // Get the top level AMT_SetupAndConfigurationService object
            AMT_SetupAndConfigurationService setupAndConfigSvc =
                 (AMT_SetupAndConfigurationService)GetCIMService(
                        wsmanClient, typeof(AMT_SetupAndConfigurationService));

            // Runs before the service null check, so the caller's provisioningInfo is reset even
            // when the query fails later.
            InitProvisioningInfo(provisioningInfo);

            if (setupAndConfigSvc != null)
            {
                // From here we can get the AMT_SetupAndConfigurationService.RecordLog object
                IPS_ProvisioningRecordLog recordLog = (IPS_ProvisioningRecordLog)
                    AssociationTraversalTypedUtils.GetAssociated(
                        wsmanClient, setupAndConfigSvc.Reference,
                        typeof(IPS_ProvisioningRecordLog), typeof(CIM_UseOfLog));
                
                // Without a record log, provisioning data is taken from the service itself through
                // GetProvisioningAuditRecord.
                if (recordLog != null)
                {
                    Collection<CimBase> provisioningRecords = AssociationTraversalTypedUtils.EnumerateAssociated(
                        wsmanClient, recordLog.Reference, typeof(IPS_ProvisioningAuditRecord),
                        typeof(CIM_LogManagesRecord));

                    if (provisioningRecords != null && provisioningRecords.Count > 0)
                    {
                        if (provisioningRecords.Count > 0)
                        {
                            // Only the first record is examined; any other records are ignored.
                            CimBase tmpRecord = provisioningRecords[0];

                            // Types are tested in the order TLS, manual, client, admin, and the
                            // first match fills provisioningInfo. A record of none of these types
                            // leaves the object as initialized, and the result stays SUCCESS.
                            if (tmpRecord is IPS_TLSProvisioningRecord)
                            {
                                IPS_TLSProvisioningRecord tlsProvisioningRecord =
                                    (tmpRecord as IPS_TLSProvisioningRecord);
                                GetTLSProvisioning(tlsProvisioningRecord, provisioningInfo);
                            }
                            else if (tmpRecord is IPS_ManualProvisioningRecord)
                            {
                                IPS_ManualProvisioningRecord ManualProvisioningRecord =
                                    (tmpRecord as IPS_ManualProvisioningRecord);
                                GetManualProvisioning(ManualProvisioningRecord, provisioningInfo);
                            }
                            else if (tmpRecord is IPS_ClientProvisioningRecord)
                            {
                                IPS_ClientProvisioningRecord ClientProvisioningRecord =
                                    (tmpRecord as IPS_ClientProvisioningRecord);
                                GetClientProvisioning(ClientProvisioningRecord, provisioningInfo);
                            }
                            else if (tmpRecord is IPS_AdminProvisioningRecord)
                            {
                                IPS_AdminProvisioningRecord AdminProvisioningRecord =
                                    (tmpRecord as IPS_AdminProvisioningRecord);
                                GetAdminProvisioning(AdminProvisioningRecord, provisioningInfo);
                            }                              
                        }
                    }
                    else
                    {
                        taskResults.ResultCode = TaskResultCode.UNKNOWN_FAILURE;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.PROVISIONING_ACCESS_ERROR;
                        Log.write(LogLevel.ERROR, "Unable to access IPS_ProvisioningAuditRecord for host: " + wsmanClient.Connection.Host);
                    }
                }
                else
                {
                    // A false return from the fallback is reported as
                    // COMMAND_FUNCTION_NOT_SUPPORTED, unlike the UNKNOWN_FAILURE used when the
                    // audit records are missing.
                    if (!GetProvisioningAuditRecord(setupAndConfigSvc, provisioningInfo, taskResults))
                    {
                        taskResults.ResultCode = TaskResultCode.COMMAND_FUNCTION_NOT_SUPPORTED;
                        taskResults.ResultDescription = Properties.ResultDescription.Default.PROVISIONING_ACCESS_ERROR;
                        Log.write(LogLevel.ERROR, "Unable to access provisioning information for host: " + wsmanClient.Connection.Host);
                    }
                }
            }
            else
            {
                // A missing service is treated as a lost connection, both in the code and in the
                // description.
                taskResults.ResultCode = TaskResultCode.LOST_CONNECTION;
                taskResults.ResultDescription = Properties.ResultDescription.Default.LOST_CONNECTION;
                Log.write(LogLevel.ERROR, "Unable to access AMT_SetupAndConfigurationService for host: " + wsmanClient.Connection.Host);
            }
        }

        #endregion
    }
}
