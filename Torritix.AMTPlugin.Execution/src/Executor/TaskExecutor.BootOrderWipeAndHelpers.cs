/*
 * Reorders an Intel AMT client's boot sources to match configured device priorities, applies the
 * new order with the ChangeBootOrder CIM method, and sets the boot configuration role with
 * SetBootConfigRole. It also arms the BIOS remote hard-disk wipe, reads that wipe's progress, and
 * supplies connection, firmware-version and formatting helpers. The boot-order helpers share two
 * pieces of instance state. The orderedComponents collection supplies each setting's current
 * AssignedSequence, which is used for sorting. The bootConfigInstanceID field is the key for
 * ChangeBootOrder. Each WS-Management call reports failure through a null result, a false return
 * or a TaskResults code instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Management;
using System.Management.Automation.Remoting;
using System.Text;
using Torritix.AMTPlugin.Data.Settings;
using Torritix.AMTPlugin.Data.Settings.Connection;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Execution.AMTUtils;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.Cim.Untyped;
using Intel.Manageability.WSManagement;
using Torritix.AMTPlugin.Execution.Properties;


namespace Torritix.AMTPlugin.Execution.Executor
{
    internal partial class TaskExecutor : ITaskExecutor
    {
        /// <summary>
        /// Builds the new boot order from configuration.BootOrder, a map from device to 1-based
        /// priority, in which 0 means the device is not used. It places each device in a slot array
        /// by priority, maps each device to its configured boot-source match string, and lets
        /// AddBootSource append the matching settings in that order. checkInvalidBootString
        /// receives the result of the last AddBootSource call. When a device matches nothing it is
        /// false, and the list built so far is returned early.
        /// </summary>
        private List<CimObjectReferencePair> OrderBootSourceSettings(IWSManClient wsmanClient, Collection<CimObjectReferencePair> bootSourceSettings, ConfigureBoot configuration, ref bool checkInvalidBootString)
        {
            List<CimObjectReferencePair> orderedBootSourceSettings = new List<CimObjectReferencePair>();
            BootDevice[] biosOrder = new BootDevice[configuration.BootOrder.Count];

            // Works on a sorted copy so the caller's collection keeps its order. The copy is used
            // only to log the current order by AssignedSequence.
            List<CimObjectReferencePair> allBootSourceSettings = new List<CimObjectReferencePair>(bootSourceSettings);
            allBootSourceSettings.Sort(CompareBootSourceSettings);
            Log.write(LogLevel.DEBUG, "EXECUT-OBS1: ORIGINAL BOOT ORDER:");
            int counter = 0;
            foreach (CimObjectReferencePair cimBootSourceSetting in allBootSourceSettings)
            {
                string[] values = cimBootSourceSetting.cimObject.GetField(TaskExecutor.STRUCTURED_BOOT_STRING);
                string bootStringID = GetBootStringIdentifier(values[0]);
                Log.write(LogLevel.DEBUG, "EXECUT-OBS2: {0} = {1}", ++counter, bootStringID);
            }


            //Recreate boot order
            for (int i = 0; i < biosOrder.Count(); i++)
            {
                // Slots that no positive priority fills stay Undefined, and the switch below skips
                // them.
                biosOrder[i] = BootDevice.Undefined;
            }

            foreach (BootDevice device in configuration.BootOrder.Keys)
            {
                int priority = configuration.BootOrder[device];
                if (priority > 0)
                {
                    // Priority p goes to index p - 1. For example, {OnboardNIC: 1, InternalHDD: 2,
                    // USBDevice: 0} gives a three-slot array [OnboardNIC, InternalHDD, Undefined],
                    // so the NIC sources are added first, then the HDD sources, and USB is left
                    // out.
                    biosOrder[priority - 1] = device;
                }
            }

            foreach (BootDevice device in biosOrder)
            {
                // Stays empty for Undefined, so no AddBootSource call is made and
                // checkInvalidBootString is left unchanged for that slot.
                string bootSourceString = string.Empty;
                switch (device)
                {
                    case BootDevice.InternalHDD:
                        {
                            bootSourceString = Torritix.AMTPlugin.Execution.Properties.BootSource.Default.BOOT_SOURCE_HDD;
                            break;
                        }
                    case BootDevice.CdDvdDrive:
                        {
                            bootSourceString = Torritix.AMTPlugin.Execution.Properties.BootSource.Default.BOOT_SOURCE_CD_DVD;
                            break;
                        }
                    case BootDevice.OnboardNIC:
                        {                      
                            bootSourceString = Torritix.AMTPlugin.Execution.Properties.BootSource.Default.BOOT_SOURCE_NIC;
                            break;
                        }
                    case BootDevice.USBDevice:
                        {
                            bootSourceString = Torritix.AMTPlugin.Execution.Properties.BootSource.Default.BOOT_SOURCE_USB;
                            break;
                        }
                    case BootDevice.DisketteDrive:
                        {
                            bootSourceString = Torritix.AMTPlugin.Execution.Properties.BootSource.Default.BOOT_SOURCE_DISKETTE;
                            break;
                        }
                    case BootDevice.Undefined:
                            break;                       
                }
                if (bootSourceString != string.Empty)
                {
                    // The first device whose match string finds no setting stops the whole
                    // ordering. Devices after it are not added.
                    checkInvalidBootString = AddBootSource(wsmanClient, bootSourceString, bootSourceSettings, orderedBootSourceSettings);
                    if (!checkInvalidBootString)
                        return orderedBootSourceSettings;
                }

            }
            // Logs the result by the identifier part of each structured boot string, in the order
            // that will be applied.
            Log.write(LogLevel.DEBUG, "EXECUT-OBS3: NEW BOOT ORDER:");
            counter = 0;
            foreach (CimObjectReferencePair cimBootSourceSetting in orderedBootSourceSettings)
            {
                string[] values = cimBootSourceSetting.cimObject.GetField(TaskExecutor.STRUCTURED_BOOT_STRING);
                string bootStringID = GetBootStringIdentifier(values[0]);
                Log.write(LogLevel.DEBUG, "EXECUT-OBS4: {0} = {1}", ++counter, bootStringID);
            }

            return orderedBootSourceSettings;
        }

        /// <summary>
        /// Returns the text between the first and the last ':'. For example, "A:B:C:D" gives "B:C".
        /// The input needs at least two colons; with fewer, the computed length is negative and
        /// Substring throws.
        /// </summary>
        private string GetBootStringIdentifier(string structuredBootString)
        {
            int start = structuredBootString.IndexOf(':') + 1;
            int end = structuredBootString.LastIndexOf(':');
            return structuredBootString.Substring(start, end - start);
        }

        /// <summary>
        /// Looks through the wsman results for boot sources that match the given boot string.
        /// If a match is made, the underlying BootSourceSetting object is added to the given
        /// list of ordered boot sources.
        /// 
        /// Return false of no boot sources match
        /// </summary>
        private bool AddBootSource(IWSManClient wsmanClient, string bootStringMatch, Collection<CimObjectReferencePair> bootSourceSettings, List<CimObjectReferencePair> orderedBootSourceSettings)
        {
            bool found = false;
            // Collects the matches for this one device so that they can be sorted among themselves
            // before they are appended after the devices already placed.
            List<CimObjectReferencePair> sortList = new List<CimObjectReferencePair>();
            foreach (CimObjectReferencePair bootSourceSetting in bootSourceSettings)
            {
                if (DoesBootSourceMatch(bootSourceSetting, bootStringMatch))
                {
                    sortList.Add(bootSourceSetting);
                    found = true;
                }
            }

            // Used only when the plain match found nothing and the match string contains the HDD
            // boot-source string. It then compares the disk model names read from the client with
            // the parts of each structured boot string.
            if (!found && bootStringMatch.Trim().ToLower().Contains(Torritix.AMTPlugin.Execution.Properties.BootSource.Default.BOOT_SOURCE_HDD.Trim().ToLower()))
            {
                ICollection<string> hddModelNames = GetHDDModelNames(wsmanClient);
                foreach (CimObjectReferencePair bootSourceSetting in bootSourceSettings)
                {
                    string[] bssStr = bootSourceSetting.cimObject.GetField(TaskExecutor.STRUCTURED_BOOT_STRING);
                    if (bssStr != null && bssStr.Length > 0)
                    {
                        string value = bssStr[0];
                        // index to start of drive component
                        int start = value.IndexOf(':') + 1;
                        // index to end of drive component
                        int end = value.LastIndexOf(':');
                        string driveComponent = value.Substring(start, end - start);
                        // The middle part of the boot string (between the first and last colon) is
                        // split into segments. A setting is taken when any trimmed segment equals
                        // a model name exactly.
                        string[] components = driveComponent.Split(':');
                        for (int idx = 0; idx < components.Length; idx++)
                        {
                            if (hddModelNames.Contains(components[idx].Trim()))
                            {
                                sortList.Add(bootSourceSetting);
                                found = true;
                            }
                        }
                    }
                }
            }

            // Multiple settings for one device keep their current relative order by
            // AssignedSequence. Settings without a known sequence go last.
            if (sortList.Count > 1)
            {
                sortList.Sort(CompareBootSourceSettings);
            }

            foreach (CimObjectReferencePair bootSourceSetting in sortList)
            {
                orderedBootSourceSettings.Add(bootSourceSetting);
            }

            // True when either the plain match or the HDD model-name fallback found at least one
            // setting.
            return found;
        }

        /// <summary>
        /// Tests whether or not the BootString of the given BootSourceSetting instance contains the
        /// configured boot string.
        /// 
        /// Return true if a match is found
        /// </summary>
        private bool DoesBootSourceMatch(CimObjectReferencePair bootSourceSetting, string bootStringMatch)
        {
            string[] bssStr = bootSourceSetting.cimObject.GetField(TaskExecutor.STRUCTURED_BOOT_STRING);
            if (bssStr != null && bssStr.Length > 0)
            {
                // The configured string may list alternatives separated by MATCH_OR. Any one of
                // them is enough.
                string[] possibleMatches = bootStringMatch.Split(Torritix.AMTPlugin.Execution.Properties.BootSource.Default.MATCH_OR);
                foreach (string possibleMatch in possibleMatches)
                {
                    string match = possibleMatch.Trim().ToUpper();
                    // The comparison is a case-insensitive substring test against the first
                    // StructuredBootString value only. Empty alternatives are ignored, so a string
                    // made only of separators never matches.
                    if (match.Length > 0 && bssStr[0].ToUpper().Contains(match))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Compares boot source settings based on the order of the components in the associated "PartComponent"
        /// component list.
        /// Return 0 (zero) if the sequence order of either of the instances cannot be determined
        /// </summary>
        private int CompareBootSourceSettings(CimObjectReferencePair bootSourceSetting1, CimObjectReferencePair bootSourceSetting2)
        {
            // A sequence of 0 means unknown. Unknown entries sort after every known one, and two
            // unknown entries compare equal.
            int sequence1 = GetAssignedSequence(bootSourceSetting1);
            int sequence2 = GetAssignedSequence(bootSourceSetting2);
            if (sequence1 == 0 && sequence2 > 0)
            {
                return 1;
            }
            else if (sequence2 == 0 && sequence1 > 0)
            {
                return -1;
            }

            // Known sequences sort ascending. For example, 1 against 3 gives -2, so sequence 1
            // comes first.
            return sequence1 - sequence2;
        }

        /// <summary>
        /// Retrieves the assigned sequence of the given BootSourceSetting.
        /// Return 0 (zero) if the sequence order cannot be determined
        /// </summary>
        private int GetAssignedSequence(CimObjectReferencePair bootSourceSetting)
        {
            int assignedSequence = 0;
            string bootSourceSettingInstanceId = null;
            try
            {
                bootSourceSettingInstanceId = bootSourceSetting.cimObject.GetField(TaskExecutor.KEY_INSTANCE_ID)[0];
                // Looks for the association entry whose PartComponent reference contains this
                // setting's InstanceID. If several entries contain it, the last one wins.
                foreach (CimObjectReferencePair component in this.orderedComponents)
                {
                    string componentId = component.cimObject.GetField("PartComponent")[0];
                    if (componentId.Contains(bootSourceSettingInstanceId))
                    {
                        string assignedSequenceStr = component.cimObject.GetField("AssignedSequence")[0];
                        // int.TryParse sets the out value to 0 when parsing fails, so a value that
                        // is not a number counts as unknown.
                        int.TryParse(assignedSequenceStr, out assignedSequence);
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing field or a null value ends the scan. The method then returns whatever
                // sequence was parsed before the exception, or 0 if none was.
                Log.write(LogLevel.DEBUG, ex, "EXECUT-GAU1");
            }
            return assignedSequence;
        }

        public bool SetBootSources(IWSManClient wsmanClient, CimReference[] bootSourceSettingRefs)
        {
            bool result = true;
            uint opResult = 0;

            // The Invoke target is the boot configuration setting object. The method keys are
            // built below from bootConfigInstanceID.
            CimObjectReferencePair configPair = GetBootConfigSetting(wsmanClient);
            CimObject cimObj = configPair.cimObject;

            // When no boot config setting is found, nothing is invoked and false is returned.
            if (cimObj != null)
            {
                try
                {

                    CimParams inputData = new CimParams(cimObj.XmlNamespace);
                    // A null or empty array sends the call without a Source field.
                    int nrOfBootSourceSettings = (bootSourceSettingRefs == null) ? 0 : bootSourceSettingRefs.Count();
                    if (nrOfBootSourceSettings > 0)
                    {
                        string[] value = new string[bootSourceSettingRefs.Count()];
                        for (int i = 0; i < nrOfBootSourceSettings; i++)
                        {
                            // Each reference is serialized in array order, so this array's order
                            // is the boot order that is sent.
                            value.SetValue(bootSourceSettingRefs[i].Serialize(false), i);
                        }
                        inputData.SetOrAddField("Source", value);
                    }

                    CimObject.CimKeys keys = new CimObject.CimKeys();
                    keys.cimKeys.Add(new Key(TaskExecutor.KEY_INSTANCE_ID, bootConfigInstanceID));

                    CimParams outputData;
                    opResult = cimObj.Invoke("ChangeBootOrder", keys, inputData, out outputData);
                }
                catch (Exception ex)
                {
                    Log.write(LogLevel.ERROR, ex, "EXECUT-SBS1: ");
                    // Records a nonzero code so that the exception path also reaches the error
                    // branch below and is logged with code 2.
                    opResult = 2;
                    result = false;
                }
                if (opResult == 0)
                {
                    Log.write(LogLevel.DEBUG, "EXECUT-SBS2: Change Boot Order SUCCESSFUL");
                    // InitBootConfigSetting is called only after ChangeBootOrder reports 0.
                    InitBootConfigSetting();
                }
                else
                {
                    Log.write(LogLevel.ERROR, "EXECUT-SBS3: ChangeBootOrder returned error code: " + opResult);
                    result = false;
                }
            }
            else
            {
                // No boot configuration setting object was found, so nothing is invoked.
                result = false;
            }
            return result;
        }

        public bool EnableBootConfiguration(IWSManClient wsmanClient, int role)
        {
            bool enableConfig = false;
            uint opResult = 0;

            // The call needs the managed host, the boot configuration setting reference and the
            // CIM_BootService. The method returns false without a log message when either of the
            // first two is missing.
            CimReference managedHost = AssociationTraversalUntypedUtils.DiscoverManagedHost(wsmanClient);
            if (managedHost != null)
            {
                CimObjectReferencePair configPair = GetBootConfigSetting(wsmanClient);
                if (configPair.cimReference != null)
                {
                    CimObjectReferencePair bootServicePair = new CimObjectReferencePair(null, null);
                    try
                    {
                        // The boot service is found through the CIM_ServiceAffectsElement
                        // association from the host. A failure is logged at debug level and leaves
                        // both parts of the pair null.
                        bootServicePair = AssociationTraversalUntypedUtils.GetAssociated(wsmanClient, managedHost, "CIM_BootService", "CIM_ServiceAffectsElement");
                    }
                    catch (Exception ex)
                    {
                        Log.write(LogLevel.DEBUG, ex, "EXECUT-EBC1: ");
                    }

                    if (bootServicePair.cimObject != null)
                    {
                        CimParams inputData = new CimParams(bootServicePair.cimObject.XmlNamespace);
                        string[] value = new string[1];
                        value.SetValue(configPair.cimReference.Serialize(false), 0);
                        inputData.SetOrAddField("BootConfigSetting", value);
                        value.SetValue(role.ToString(), 0);
                        // The same one-element array is set first to the serialized setting
                        // reference for BootConfigSetting and then to the role number for Role.
                        inputData.SetOrAddField("Role", value);

                        string[] creationClassName = bootServicePair.cimObject.GetField("CreationClassName");
                        string[] serviceName = bootServicePair.cimObject.GetField("Name");
                        string[] systemCreationClassName = bootServicePair.cimObject.GetField("SystemCreationClassName");
                        string[] systemName = bootServicePair.cimObject.GetField("SystemName");

                        CimObject.CimKeys keys = new CimObject.CimKeys();
                        CimParams outputData = null;
                        try
                        {
                            // The four key fields of the service instance identify it for the
                            // call. A missing field throws, which is caught below and leaves
                            // outputData null.
                            keys.cimKeys.Add(new Key("CreationClassName", creationClassName[0]));
                            keys.cimKeys.Add(new Key("Name", serviceName[0]));
                            keys.cimKeys.Add(new Key("SystemCreationClassName", systemCreationClassName[0]));
                            keys.cimKeys.Add(new Key("SystemName", systemName[0]));
                            opResult = bootServicePair.cimObject.Invoke("SetBootConfigRole", keys, inputData, out outputData);
                        }
                        catch (Exception ex)
                        {
                            Log.write(LogLevel.ERROR, ex, "EXECUT-EBC2: ");
                        }

                        // Success needs both an output that contains ReturnValue and a return code
                        // of 0. When an exception occurred, outputData is null and the first
                        // branch logs it.
                        if (outputData == null || !outputData.ContainsField("ReturnValue"))
                        {
                            Log.write(LogLevel.ERROR, "EXECUT-EBC3: Invalid value for outputData");
                        }
                        else if (opResult == 0)
                        {
                            enableConfig = true;
                            Log.write(LogLevel.DEBUG, "EXECUT-EBC4: SetBootConfigRole SUCCESSFUL");
                        }
                        else
                        {
                            Log.write(LogLevel.ERROR, "EXECUT-EBC5: SetBootConfigRole returned error code: " + opResult);
                        }
                    }
                    else
                    {
                        Log.write(LogLevel.ERROR, "EXECUT-EBC6: Unable to access CIM_BootService for host: " + wsmanClient.Connection.Host);
                    }
                }
            }
            return enableConfig;
        }

        /// <summary>
        /// Reports the BIOS remote-wipe state as a TaskResults. It checks in order that the client
        /// is reachable, that the BIOS attributes can be read, that the wipe attribute has a
        /// current value, and that a BIOS trust relationship exists. Each failed check returns at
        /// once with its own result code.
        /// </summary>
        public TaskResults RetrieveStatusHDD(Torritix.AMTPlugin.Data.Settings.Connection.Connection connection, SystemInfo systemInfo, RetrieveHdd command)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-RSH1: Entering with connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString() + Log.STR_DELIM + "command: " + command.ToString());
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.Success);
            IWSManClient m_wsmanClient = TaskExecutor.GetWsManClient(connection);      //GET INSTANCE OF WSMAN CLIENT
            if (m_wsmanClient == null)
            {
                Log.write(LogLevel.DEBUG, "EXECUT-RSH2: Entering Client Unavailable");
                taskResults.ResultCode = TaskResultCode.Failure;
                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
                return taskResults;
            }
            Log.write(LogLevel.DEBUG, "EXECUT-RSH3: Entering with  IsWipeHDDSupported Supported");
            ICollection<BIOSAttribute> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);   //RETRIEVE BIOS ATTRIBUTES
            if (biosAttributes == null)
            {
                Log.write(LogLevel.DEBUG, "EXECUT-RSH4: Entering Unable to retrieve BIOS attributes");
                taskResults.ResultCode = TaskResultCode.UnsupportedConfigurationValue;
                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.UNSUPPORTED_FEATURE;
                return taskResults;
            }
            // The current value of the wipe attribute is the wipe state. A null value means the
            // BIOS does not offer the wipe.
            BIOSElements wipeHDDAttribute = TaskExecutor.GetBIOSAttributePropertyValue(biosAttributes, BIOS_WIPE_HDD, BIOS_CURRENT_VALUE);
            object value = (wipeHDDAttribute != null) ? wipeHDDAttribute.CurrentValue : null;
            if (value == null)
            {
                Log.write(LogLevel.DEBUG, "EXECUT-RSH5: Entering : HDD Wipe not supported on the target system");
                taskResults.ResultCode = TaskResultCode.UnsupportedConfigurationValue;
                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.UNSUPPORTED_BIOS_ATTRIBUTE;
                return taskResults;
            }
            Log.write(LogLevel.DEBUG, "EXECUT-RSH6: Entering with  biosAttributes present");
            if (!DoesTrustRelationshipExist(biosAttributes))
            {
                Log.write(LogLevel.DEBUG, "EXECUT-RSH7: Entering No Trust Relationship exists");
                taskResults.ResultCode = TaskResultCode.UnsuccessfulBIOSPasswordSet;
                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.UNSUCCESSFUL_BIOS_PASSWORD_SET;
                return taskResults;
            }
            Log.write(LogLevel.DEBUG, "EXECUT-RSH8: Entering : TrustRelationshipExist and is supported system");
            // States are matched case-insensitively. A value that fits none of the four cases
            // leaves the initial Success code with no description.
            switch (value.ToString().ToLower())
            {
                case "unarmed":
                    {
                        taskResults.ResultCode = TaskResultCode.UnarmedState;
                        taskResults.ResultDescription = "The system is in 'Unarmed' state. No remote wipe operation is in progress";
                        break;
                    }
                case "armed":
                    {
                        taskResults.ResultCode = TaskResultCode.Armed;
                        taskResults.ResultDescription = "The system is in Armed State. The remote wipe is in progress";
                        break;
                    }
                case "complete":
                    {
                        taskResults.ResultCode = TaskResultCode.Success;
                        taskResults.ResultDescription = "Remote wipe operation was completed successfully. Please initiate a system reboot to return system to unarmed state.";
                        // Once the wipe has finished, the attribute is set back to unarmed.
                        // SetBIOSAttribute receives the same taskResults, so its outcome can
                        // change the result set above.
                        this.SetBIOSAttribute(connection, BIOS_WIPE_HDD, BIOS_WIPE_HDD_UNARMED, true, true, biosAttributes, taskResults);
                        break;
                    }
                case "error":
                    {
                        taskResults.ResultCode = TaskResultCode.RemoteWipeError;
                        taskResults.ResultDescription = "Remote wipe operation resulted in an error. Please initiate a remote connection to the system to review the logs";
                        this.SetBIOSAttribute(connection, BIOS_WIPE_HDD, BIOS_WIPE_HDD_UNARMED, true, true, biosAttributes, taskResults);
                        break;
                    }
            }
            Log.write(LogLevel.DEBUG, "EXECUT-RSH9: Exiting with taskResults : " + taskResults.ToString());
            return taskResults;
        }

        /// <summary>
        /// Arms the BIOS remote wipe of all internal drives and reboots the client, which starts
        /// the wipe. RetrieveStatusHDD reads its progress afterwards.
        /// </summary>
        public TaskResults WipeHdd(Torritix.AMTPlugin.Data.Settings.Connection.Connection connection, SystemInfo systemInfo, WipeHdd command)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-WHD1: Entering with connection: " + connection.ToString() + Log.STR_DELIM + "systemInfo: " + systemInfo.ToString() + Log.STR_DELIM + "command: " + command.ToString());
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.Success);

            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                if (IsWipeHDDSupported(systemInfo))
                {
                    ICollection<BIOSAttribute> biosAttributes = EnumerateBIOSAttributes(connection, taskResults);
                    if (biosAttributes != null)
                    {
                        if (DoesTrustRelationshipExist(biosAttributes))
                        {
                            BIOSElements wipeHDDAttribute = GetBIOSAttributePropertyValue(biosAttributes, BIOS_WIPE_HDD, BIOS_CURRENT_VALUE);
                            // Only a known, supported current value allows arming. A missing value
                            // or the unsupported marker gives Unsupported.
                            if (wipeHDDAttribute != null && wipeHDDAttribute.CurrentValue != null && wipeHDDAttribute.CurrentValue != BIOS_WIPE_HDD_UNSUPPORTED)
                            {
                                this.SetBIOSAttribute(connection, BIOS_WIPE_HDD, BIOS_WIPE_HDD_ARMED, true, true, biosAttributes, taskResults);
                                // The reboot that starts the wipe is requested only if arming
                                // succeeded, so a failed attribute write never reboots the client.
                                if (taskResults.ResultCode == TaskResultCode.Success)
                                {
                                    GracefulReboot(wsmanClient, connection, taskResults);
                                }
                            }
                            else
                            {
                                taskResults.ResultCode = TaskResultCode.Unsupported;
                                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.UNSUPPORTED_FEATURE;
                            }
                        }
                        else
                        {
                            // When biosAttributes is null, this method sets no code of its own,
                            // and taskResults keeps what it held after EnumerateBIOSAttributes.
                            taskResults.ResultCode = TaskResultCode.NoBIOSTrust;
                            taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.NO_BIOS_TRUST;
                        }
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.Unsupported;
                    taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.UNSUPPORTED_FEATURE;
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.ClientUnavailable;
                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.DEBUG, "EXECUT-WHD2: Exiting with taskResults : " + taskResults.ToString());
            return taskResults;
        }

        /// <summary>
        /// The BIOS remote wipe needs Intel AMT firmware 8.0 or later.
        /// </summary>
        private static bool IsWipeHDDSupported(SystemInfo systemInfo)
        {
            return !string.IsNullOrEmpty(systemInfo.FirmwareVersion) && IsFirmwareVersionAtLeast(systemInfo.FirmwareVersion, "8.0");
        }

        /// <summary>
        /// Creates a WS-Management client and confirms that it works by discovering the Intel AMT
        /// instance. It returns null when construction throws or when discovery never succeeds.
        /// </summary>
        private static IWSManClient GetWsManClient(Torritix.AMTPlugin.Data.Settings.Connection.Connection connection)
        {
            Log.write(LogLevel.DEBUG, "EXECUT-GWC1: {0} :: Entering with connection: {1}", DateTime.Now, connection.ToString());
            IWSManClient wsmanClient = null;
            try
            {
                wsmanClient = new Intel.Manageability.WSManagement.DotNetWSManClient(connection.NetworkAddress, connection.Username, connection.Password, connection.Tls, connection.Kerberos, "", null);
            }
            catch (Exception ex)
            {
                Log.write(LogLevel.ERROR, "EXECUT-GWC2: Exception thrown while attempting to instantiate DotNetWSManClient");
                Log.write(LogLevel.ERROR, ex, "");
            }
            if (wsmanClient != null)
            {
                // The method makes at most three discovery attempts. Only an error containing
                // UNAUTHORIZED_ERROR is retried, after a 10-second wait, and any other error stops
                // at once. In the worst case the method sleeps twice, 20 seconds in total, because
                // the third failure ends the loop without sleeping.
                int retry = 3;
                int waitPeriodInMillis = 10000;
                bool connStatus = false;
                while (retry > 0)
                {
                    string error = string.Empty;
                    retry--;
                    if (AssociationTraversalTypedUtils.DiscoverIntelAMT(wsmanClient, out error) != null)
                    {
                        Log.write(LogLevel.DEBUG, "EXECUT-GWC3: Communication with client SUCCESSFUL");
                        connStatus = true;
                        break;
                    }
                    if (retry > 0)
                    {
                        if (error.Contains(UNAUTHORIZED_ERROR))
                        {
                            Log.write(LogLevel.DEBUG, "EXECUT-GWC4: Unable to communicate with client... [RETRY]");
                            Thread.Sleep(waitPeriodInMillis);
                        }
                        else
                        {
                            break;
                        }
                    }

                }
                if (connStatus == false)
                {
                    Log.write(LogLevel.DEBUG, "EXECUT-GWC5: Communication with client FAILED");
                    // A client whose discovery failed is not returned, so callers only need to
                    // test for null.
                    wsmanClient = null;
                }
            }
            return wsmanClient;
        }

        /// <summary>
        /// Returns the first CIM_ComputerSystem whose Name key equals instanceName, or null when
        /// none matches. Only WSManException is caught and turned into null; other exceptions reach
        /// the caller.
        /// </summary>
        public static CIM_ComputerSystem GetCIMComputerSystem(IWSManClient wsmanClient, string instanceName)
        {
            CIM_ComputerSystem computerSystem = null;
            CIM_ComputerSystem.CimKeys cimSystemKeys = new CIM_ComputerSystem.CimKeys();
            cimSystemKeys.Name = instanceName;
            try
            {
                Collection<CIM_ComputerSystem> cimSystemCol = CIM_ComputerSystem.Enumerate(wsmanClient, cimSystemKeys);
                if (cimSystemCol.Count > 0)
                {
                    computerSystem = cimSystemCol[0];
                }
            }
            catch (WSManException ex)
            {
                Log.write(LogLevel.DEBUG, ex, "EXECUT-GCS1: ");
                return null;
            }


            return computerSystem;
        }

        /// <summary>
        /// Returns the instance of classType that is linked to the discovered Intel AMT system
        /// through CIM_HostedService. The result is null when discovery fails or when any exception
        /// occurs in the lookup.
        /// </summary>
        private static CimBase GetCIMService(IWSManClient wsmanClient, Type classType)
        {
            CimBase bootService = null;
            string error = string.Empty;
            CimReference managedHost = AssociationTraversalTypedUtils.DiscoverIntelAMT(wsmanClient, out error);
            if (managedHost != null)
            {
                try
                {
                    bootService = AssociationTraversalTypedUtils.GetAssociated(wsmanClient, managedHost, classType, typeof(CIM_HostedService));
                }
                catch
                {
                    bootService = null;
                    Log.write(LogLevel.DEBUG, "EXECUT-GCV1: CIM_HostedService is unavailable for host: " + wsmanClient.Connection.Host);
                }
            }
            return bootService;
        }

        /// <summary>
        /// Builds the firmware version from the installed software identities of the managed host.
        /// The core version comes first and the build number is appended with a '.'.
        /// </summary>
        private static string GetFwVersion(IWSManClient wsmanClient)
        {
            string version = "";
            Collection<CimBase> associateObjs = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient),
                                                                            typeof(CIM_SoftwareIdentity), typeof(CIM_InstalledSoftwareIdentity), null);
            if (associateObjs != null)
            {
                foreach (CimBase cimObj in associateObjs)
                {
                    CIM_SoftwareIdentity identity = (CIM_SoftwareIdentity)cimObj;
                    if (identity.InstanceIDExist && identity.InstanceID == "AMT FW Core Version" && identity.VersionStringExist)
                    {
                        version = identity.VersionString;
                    }
                }
                // A second pass makes sure the build number goes after the core version whatever
                // the enumeration order. For example, core "8.1.0" and build "1234" give
                // "8.1.0.1234". With no core entry the result starts with ".".
                foreach (CimBase cimObj in associateObjs)
                {
                    CIM_SoftwareIdentity identity = (CIM_SoftwareIdentity)cimObj;
                    if (identity.InstanceIDExist && identity.InstanceID == "Build Number" && identity.VersionStringExist)
                    {
                        version = version + "." + identity.VersionString;
                    }
                }
            }
            return version;
        }

        /// <summary>
        /// Returns 0 for null, empty, non-numeric or out-of-range input, so such input cannot be
        /// told apart from a real "0".
        /// </summary>
        public static int ConvertToInt(string intStr)
        {
            int convInt;
            if (!int.TryParse(intStr, out convInt))
            {
                convInt = 0;
            }
            return convInt;
        }

        /// <summary>
        /// Writes each byte as two uppercase hex digits and puts a dash before every pair of bytes
        /// after the first. For example, {0x0A, 0x1B, 0x2C, 0x3D, 0x4E, 0x5F} gives
        /// "0A1B-2C3D-4E5F". An empty array gives "".
        /// </summary>
        public static string ConvertToHexString(byte[] byteArray)
        {
            StringBuilder macStr = new StringBuilder();

            for (int i = 0; i < byteArray.Length; i++)
            {
                // The test is true at i = 2, 4, 6 and so on, that is, before the third, fifth and
                // later bytes.
                if (i % 2 == 0 && i / 2 > 0)
                {
                    macStr.Append("-");
                }
                macStr.AppendFormat("{0:X2}", byteArray[i]);
            }

            return macStr.ToString();
        }

        /// <summary>
        /// Puts a dash before every group of four characters after the first. For example,
        /// "0A1B2C3D4E5F" gives "0A1B-2C3D-4E5F", the same layout as ConvertToHexString.
        /// </summary>
        public static string FormatHexString(string hexStr)
        {
            StringBuilder formattedStr = new StringBuilder();
            int counter = 0;
            foreach (char c in hexStr)
            {
                if (counter % 4 == 0 && counter / 4 > 0)
                {
                    formattedStr.Append("-");
                }
                formattedStr.Append(c);
                counter++;
            }

            return formattedStr.ToString();
        }

        public static string ConvertToIP4Address(UInt32 uiIP)
        {
            const UInt32 MASK = 0xFF;

            Byte first  = (Byte)(uiIP >> 24);
            // Shifting binds tighter than '&', so each byte is shifted down and then masked. The
            // first byte needs no mask because a 24-bit shift leaves only 8 bits.
            Byte second = (Byte)(uiIP >> 16 & MASK);
            Byte third  = (Byte)(uiIP >> 8 & MASK);
            Byte fourth = (Byte)(uiIP & MASK);

            return String.Format("{0}.{1}.{2}.{3}", first, second, third, fourth);
        }

        //convert epoch time to date time
        private static DateTime ConvertUnixToDateTime(UInt32 unixDT)       
        {
            // Adds the seconds to the epoch midnight. The result has DateTimeKind.Unspecified, and
            // a value of 86400 gives the following day.
            DateTime date = new DateTime(1970, 1, 1, 0, 0, 0);
            return date.AddSeconds(unixDT);
        }

        /// <summary>
        /// Converts a CIM DateTime into a .Net DateTime 
        /// </summary>
        /// <param name="cimDT">object to convert</param>
        /// <returns>Converted .Net DateTime </returns>
        public static DateTime ConvertCimDateTime(CimDateTime cimDT)
        {
            // Only the year through the seconds are carried over. Any sub-second part or offset is
            // dropped, and the DateTime constructor throws for values outside its ranges.
            return new DateTime(cimDT.Years, cimDT.Months, cimDT.Days, cimDT.Hours, cimDT.Minutes, cimDT.Seconds);
        }
    }
}
