/*
 * Reads a remote host's boot source settings over WS-Management, reorders them to follow a
 * requested device order, and writes the new order back through ChangeBootOrder. It can also
 * assign a role to the boot configuration through SetBootConfigRole. GetBootSourceSettings
 * enumerates the settings linked to the boot configuration. It also stores their
 * CIM_OrderedComponent associations in orderedComponents, which GetAssignedSequence reads, so it
 * must run before any sorting. OrderBootSourceSettings uses AddBootSource and DoesBootSourceMatch
 * to build the new list. GetBootSourceSettingRefs turns that list into references for
 * SetBootSources. The bootConfigInstanceID field picks between CIM_ and IPS_ setting classes and
 * supplies the ChangeBootOrder selector.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Intel.Manageability.Cim.Untyped;
using Intel.Manageability.Cim;
using Intel.Manageability.WSManagement;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Execution.AMTUtils;
using Torritix.SccmPlugin.AMTPlugin.Data;

namespace Torritix.SccmPlugin.AMTPlugin.Execution.Executor
{
    internal partial class TaskExecutor : ITaskExecutor
    {
        /// <summary>
        /// Keys 1 to 7 map to fixed encoded strings. Being static, the table is shared by every
        /// executor instance.
        /// </summary>
        public static Dictionary<int, String> DesktopPowerPackageGUIDs = new Dictionary<int, string>()
                                                                            {
                                                                                {1, "lE+DEvsQT9yWjh4jKwyQZQ=="},
                                                                                {2, "oYYAq5p/TEKm5rskOildng=="},
                                                                                {3, "coarrJa0SOKbnpt9+Rx/1A=="},
                                                                                {4, "ezLNTWu+Q4mmKk172NvQJg=="},
                                                                                {5, "cyJzRiPcQy+pihPTeYLYVQ=="},
                                                                                {6, "xRmkum5vjU2yJ1F/fkWV2w=="},
                                                                                {7, "1gvj7QTFLEa3ctGAGO4vxA=="}
                                                                            };
        /// <summary>
        /// Same shape as the desktop table, but with keys 1 to 5.
        /// </summary>
        public static Dictionary<int, String> MobilePowerPackageGUIDs = new Dictionary<int, string>()
                                                                            {
                                                                                {1, "djmXEQtWUEOIcJgS85G1YA=="},
                                                                                {2, "JtMcdocIx0u7Xzh0QxWl/w=="},
                                                                                {3, "Uw4I22wP2Uiy0olY0/EVbg=="},
                                                                                {4, "BV3Vtkykh02lqLR8FN7aXw=="},
                                                                                {5, "MIAN7gnAeEOvKHhootu+Og=="}
                                                                            };

        private String firmwareVersion = String.Empty;
        /// <summary>
        /// Values 0 to 3 are set explicitly, so casts to and from int do not depend on member
        /// order.
        /// </summary>
        public enum RebootOption : int
        {
            NoReboot = 0,
            RebootToOS = 1,
            RebootToBIOS = 2,
            RebootToDiagnostics = 3
        }

        /// <summary>
        /// Looks up one boot source setting, by its InstanceID, among those linked to the boot
        /// configuration through CIM_OrderedComponent. It uses CIM_BootSourceSetting when
        /// bootConfigInstanceID equals ID_BOOT_CONFIG_SETTING_0 and IPS_BootSourceSetting
        /// otherwise. With several matches only the first is kept.
        /// </summary>
        private Intel.Manageability.Cim.Untyped.CimObjectReferencePair GetBootSourceSetting(IWSManClient wsmanClient, String instanceID)
        {
            // Stays a pair of nulls when the configuration is missing, the enumeration throws
            // (logged at debug level) or nothing matches. Callers detect failure by testing for
            // null.
            CimObjectReferencePair bootSourceSetting = new CimObjectReferencePair(null, null);
            CimObjectReferencePair bootConfigSetting = GetBootConfigSetting(wsmanClient);
            if (bootConfigSetting.cimReference != null)
            {
                Collection<CimObjectReferencePair> bootSourceSettings = null;

                List<KeyValuePair<String, string>> selectorSet = new List<KeyValuePair<string, string>>();
                selectorSet.Add(new KeyValuePair<String, String>(KEY_INSTANCE_ID, instanceID));

                try
                {
                    bootSourceSettings = AssociationTraversalUntypedUtils.EnumerateAssociated(wsmanClient, bootConfigSetting.cimReference, bootConfigInstanceID == ID_BOOT_CONFIG_SETTING_0 ? "CIM_BootSourceSetting" : "IPS_BootSourceSetting", "CIM_OrderedComponent", selectorSet);
                }
                catch (Exception e)
                {
                    Log.write(LogLevel.DEBUG, e);
                }

                if (bootSourceSettings != null && bootSourceSettings.Count > 0)
                {
                   bootSourceSetting = bootSourceSettings[0];
                }
                else
                {
                    Log.write(LogLevel.ERROR, "Unable to access boot source setting instance {0} for host: {1}", instanceID, wsmanClient.Connection.Host);
                }
            }
            return bootSourceSetting;
        }

        /// <summary>
        /// Returns every boot source setting associated with the boot configuration, or an empty
        /// collection on failure. When the enumeration yields nothing, orderedComponents keeps
        /// whatever value it already had.
        /// </summary>
        private Collection<CimObjectReferencePair> GetBootSourceSettings(IWSManClient wsmanClient)
        {
            Collection<CimObjectReferencePair> bootSourceSettings = new Collection<CimObjectReferencePair>();
            CimObjectReferencePair bootConfigSetting = GetBootConfigSetting(wsmanClient);
            if (bootConfigSetting.cimReference != null)
            {
                Collection<CimObjectReferencePair> collection = null;

                try
                {
                    collection = AssociationTraversalUntypedUtils.EnumerateAssociated(wsmanClient, bootConfigSetting.cimReference, bootConfigInstanceID == ID_BOOT_CONFIG_SETTING_0 ? "CIM_BootSourceSetting" : "IPS_BootSourceSetting", "CIM_OrderedComponent");
                }
                catch (Exception e)
                {
                    Log.write(LogLevel.DEBUG, e);
                }

                if (collection != null && collection.Count > 0)
                {
                    foreach (CimObjectReferencePair bootSourceSetting in collection)
                    {
                        bootSourceSettings.Add(bootSourceSetting);
                    }

                    // The association instances themselves are kept because their AssignedSequence
                    // values give each setting's current boot position.
                    orderedComponents = AssociationTraversalUntypedUtils.EnumerateAssociations(wsmanClient, bootConfigSetting.cimReference, "CIM_OrderedComponent");
                }
                else
                {
                    Log.write(LogLevel.ERROR, "Unable to access boot source setting instances for host: " + wsmanClient.Connection.Host);
                }
            }
            return bootSourceSettings;
        }

        /// <summary>
        /// Copies references in list order, so the array keeps the order built by
        /// OrderBootSourceSettings. An empty list gives an empty array.
        /// </summary>
        private Intel.Manageability.Cim.CimReference[] GetBootSourceSettingRefs(List<CimObjectReferencePair> bootSourceSettings)
        {
            CimReference[] bootSourceSettingRefs = new CimReference[bootSourceSettings.Count];

            for (int i = 0; i < bootSourceSettings.Count; i++)
            {
                bootSourceSettingRefs[i] = bootSourceSettings[i].cimReference;
            }

            return bootSourceSettingRefs;
        }

        /// <summary>
        /// Builds the new order from configuration.BootOrder, which maps each device to a 1-based
        /// position; 0 or less leaves the device out. For example, {NIC:1, HDD:2, USB:0} fills the
        /// array as [NIC, HDD, Undefined], so NIC settings come first, then HDD settings, and USB
        /// is skipped. Settings matching no requested device are absent from the result.
        /// </summary>
        private List<CimObjectReferencePair> OrderBootSourceSettings(IWSManClient wsmanClient, Collection<CimObjectReferencePair> bootSourceSettings, ConfigureBoot configuration)
        {
            List<CimObjectReferencePair> orderedBootSourceSettings = new List<CimObjectReferencePair>();
            BootDevice[] requestedBootOrder = new BootDevice[configuration.BootOrder.Count];
            // A copy is sorted only to log the current order. The caller's collection keeps its
            // own order.
            List<CimObjectReferencePair> orderedSettings = new List<CimObjectReferencePair>(bootSourceSettings);

            orderedSettings.Sort(CompareBootSourceSettings);


            Log.write(LogLevel.DEBUG, "ORIGINAL BOOT ORDER:");
            int position = 0;
            foreach(CimObjectReferencePair orderedSetting in orderedSettings)
            {
                String[] structureBootStringArray = ((CimData)orderedSetting.cimObject).GetField(STRUCTURED_BOOT_STRING);
                String bootString = GetBootStringIdentifier(structureBootStringArray[0]);
                Log.write(LogLevel.DEBUG, "{0} = {1}", ++position, bootString);
            }

            // Positions that no device claims stay Undefined and are skipped below.
            for (int i = 0; i < requestedBootOrder.Count(); i++)
            {
                requestedBootOrder[i] = BootDevice.Undefined;
            }

            foreach (BootDevice bootDevice in configuration.BootOrder.Keys)
            {
                // Two devices with the same index overwrite each other, and the one enumerated
                // later wins. A positive index is expected to lie within 1..Count.
                int orderIndex = configuration.BootOrder[bootDevice];
                if (orderIndex > 0)
                {
                    requestedBootOrder[orderIndex - 1] = bootDevice;
                }
            }

            foreach (BootDevice bootDevice in requestedBootOrder)
            {
                string bootSourceMatch = string.Empty;

                // Match strings come from application settings (defaults HDD, CD/DVD, NIC, USB,
                // Diskette) and can be overridden in the configuration file.
                switch (bootDevice)
                {
                    case BootDevice.InternalHDD:
                        bootSourceMatch = Properties.BootSource.Default.BOOT_SOURCE_HDD;
                        break;
                    case BootDevice.CdDvdDrive:
                        bootSourceMatch = Properties.BootSource.Default.BOOT_SOURCE_CD_DVD;
                        break;
                    case BootDevice.OnboardNIC:
                        bootSourceMatch = Properties.BootSource.Default.BOOT_SOURCE_NIC;
                        break;
                    case BootDevice.USBDevice:
                        bootSourceMatch = Properties.BootSource.Default.BOOT_SOURCE_USB;
                        break;
                    case BootDevice.DisketteDrive:
                        bootSourceMatch = Properties.BootSource.Default.BOOT_SOURCE_DISKETTE;
                        break;
                    case BootDevice.Undefined:
                        break;
                }

                // Undefined leaves bootSourceMatch empty, so that position adds nothing.
                if (bootSourceMatch != string.Empty)
                {
                    AddBootSource(wsmanClient, bootSourceMatch, bootSourceSettings, orderedBootSourceSettings);
                }
            }

            Log.write(LogLevel.DEBUG, "NEW BOOT ORDER:");
            position = 0;
            foreach (CimObjectReferencePair orderedSetting in orderedBootSourceSettings)
            {
                String[] structureBootStringArray = ((CimData)orderedSetting.cimObject).GetField(STRUCTURED_BOOT_STRING);
                String bootString = GetBootStringIdentifier(structureBootStringArray[0]);
                Log.write(LogLevel.DEBUG, "{0} = {1}", ++position, bootString);
            }

            return orderedBootSourceSettings;
        }

        /// <summary>
        /// Returns the text between the first and the last colon, so it expects at least two
        /// colons. For "A:B:C", start is 2 and end is 3, giving "B".
        /// </summary>
        private String GetBootStringIdentifier(String structuredBootString)
        {
            int startPosition = structuredBootString.IndexOf(":") + 1;
            int endPosition = structuredBootString.LastIndexOf(":");

            return structuredBootString.Substring(startPosition, endPosition - startPosition);
        }


        /// <summary>
        /// Appends to orderedBootSourceSettings every setting whose structured boot string matches
        /// bootStringMatch, and reports whether any were found. Found settings are first sorted by
        /// their current assigned sequence, so several matches keep their existing relative order.
        /// </summary>
        private bool AddBootSource(IWSManClient wsmanClient, string bootStringMatch, Collection<CimObjectReferencePair> bootSourceSettings, List<CimObjectReferencePair> orderedBootSourceSettings)
        {
            bool added = false;
            List<CimObjectReferencePair> foundBootSourceSettings = new List<CimObjectReferencePair>();

            foreach (CimObjectReferencePair bootSourceSetting in bootSourceSettings)
            {
                if (DoesBootSourceMatch(bootSourceSetting, bootStringMatch))
                {
                    foundBootSourceSettings.Add(bootSourceSetting);
                    added = true;
                }
            }

            // Only when the plain HDD match finds nothing does it compare the text between the
            // colons with the names from GetHDDModelNames. That comparison needs an exact match,
            // not a substring.
            if (!added && bootStringMatch == Properties.BootSource.Default.BOOT_SOURCE_HDD)
            {
                //special handling for hard drive
                ICollection<String> modelNames = GetHDDModelNames(wsmanClient);

                foreach (CimObjectReferencePair bootSourceSetting in bootSourceSettings)
                {
                    String[] structureBootStringArray = ((CimData)bootSourceSetting.cimObject).GetField(STRUCTURED_BOOT_STRING);
                    if (structureBootStringArray != null && structureBootStringArray.Length > 0)
                    {
                        String structuredBootString = structureBootStringArray[0];
                        int startPosition = structuredBootString.IndexOf(":") + 1;
                        int endPosition = structuredBootString.LastIndexOf(":");
                        String diskName = structuredBootString.Substring(startPosition, endPosition - startPosition);
                        if (modelNames.Contains(diskName))
                        {
                            foundBootSourceSettings.Add(bootSourceSetting);
                            added = true;
                        }
                    }
                }
            }

            // Sorting relies on the cached orderedComponents; settings without an assigned
            // sequence go last.
            if (foundBootSourceSettings.Count > 1)
            {
                foundBootSourceSettings.Sort(CompareBootSourceSettings);
            }

            foreach (CimObjectReferencePair orderedBootSourceSetting in foundBootSourceSettings)
            {
                orderedBootSourceSettings.Add(orderedBootSourceSetting);
            }

            return added;
        }

        /// <summary>
        /// bootStringMatch may list alternatives separated by the MATCH_OR character (default '|').
        /// Each is trimmed and tested as a substring of the first structured boot string, so "HDD |
        /// SATA" tries "HDD" and then "SATA". Empty pieces are ignored, and a setting with no boot
        /// string never matches.
        /// </summary>
        private bool DoesBootSourceMatch(CimObjectReferencePair bootSourceSetting, String bootStringMatch)
        {
            String[] structureBootStringArray = ((CimData)bootSourceSetting.cimObject).GetField(STRUCTURED_BOOT_STRING);
            if (structureBootStringArray != null && structureBootStringArray.Length > 0)
            {
                foreach (String bootString in bootStringMatch.Split(Properties.BootSource.Default.MATCH_OR))
                {
                    string bootStringTest = bootString.Trim();
                    if (bootStringTest.Length > 0 && structureBootStringArray[0].Contains(bootStringTest))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Orders settings by AssignedSequence, where 0 means unassigned and sorts after any
        /// positive value. For example, 3 against 1 gives 2, so 1 comes first, and 0 against 2
        /// gives 1, so 0 comes last. Two zeros compare equal, and List.Sort is not stable, so their
        /// order may change.
        /// </summary>
        private int CompareBootSourceSettings(CimObjectReferencePair bootSourceSetting1, CimObjectReferencePair bootSourceSetting2)
        {
            int sequence1 = GetAssignedSequence(bootSourceSetting1);
            int sequence2 = GetAssignedSequence(bootSourceSetting2);

            if (sequence1 == 0 && sequence2 > 0)
            {
                return 1;
            }

            if (sequence2 == 0 && sequence1 > 0)
            {
                return -1;
            }

            return sequence1 - sequence2;
        }

        /// <summary>
        /// Finds the CIM_OrderedComponent whose PartComponent text contains this setting's
        /// InstanceID and parses its AssignedSequence; if several contain it, the last one wins.
        /// Any exception, for instance a missing field or orderedComponents still null, is
        /// swallowed and yields 0, which the comparer treats as unassigned.
        /// </summary>
        private int GetAssignedSequence(CimObjectReferencePair bootSourceSetting)
        {
            int assignedSequence = 0;
            string instanceId = null;

            try
            {
                instanceId = ((CimData)bootSourceSetting.cimObject).GetField(KEY_INSTANCE_ID)[0];

                foreach (CimObjectReferencePair orderedComponent in orderedComponents)
                {
                    string partComponent = ((CimData)orderedComponent.cimObject).GetField("PartComponent")[0];

                    if (partComponent.Contains(instanceId))
                    {
                        string assignedSeq = ((CimData)orderedComponent.cimObject).GetField("AssignedSequence")[0];
                        // A value that fails to parse leaves assignedSequence at 0.
                        int.TryParse(assignedSeq, out assignedSequence);
                    }
                }
            }
            catch { }

            return assignedSequence;
        }

        /// <summary>
        /// Sends the references, in array order, to ChangeBootOrder on the boot configuration. A
        /// null or empty array adds no Source field, so the call goes out with no sources. It
        /// returns true only when the method returns 0, and it returns false without any call when
        /// the configuration object is missing.
        /// </summary>
        public bool SetBootSources(IWSManClient wsmanClient, CimReference[] bootSourceSettingRefs)
        {
            bool result = true;
            uint returnValue = 0;
            CimObjectReferencePair bootConfigSetting = GetBootConfigSetting(wsmanClient);
            if (bootConfigSetting.cimObject != null)
            {
                try
                {
                    CimParams requestParms = new CimParams(bootConfigSetting.cimObject.XmlNamespace);

                    int numberSourceSettings = (bootSourceSettingRefs != null) ? bootSourceSettingRefs.Count() : 0;
                    if (numberSourceSettings > 0)
                    {
                        String[] sourceSettings = new String[numberSourceSettings];

                        for (int i = 0; i < numberSourceSettings; i++)
                        {
                            // Each reference is serialized to text for the string-array Source
                            // parameter.
                            sourceSettings.SetValue(bootSourceSettingRefs[i].Serialize(false), i);
                        }

                        requestParms.SetOrAddField("Source", sourceSettings);
                    }

                    CimObject.CimKeys selectorSet = new CimObject.CimKeys();
                    // The selector uses the cached bootConfigInstanceID, not a value read from
                    // bootConfigSetting.
                    selectorSet.cimKeys.Add(new Key(KEY_INSTANCE_ID, this.bootConfigInstanceID));

                    CimParams responseParms;
                    returnValue = bootConfigSetting.cimObject.Invoke("ChangeBootOrder", selectorSet, requestParms, out responseParms);
                }
                catch (Exception e)
                {
                    Log.write(LogLevel.ERROR, e);
                    // An exception is recorded as code 2, so the error branch below also logs it.
                    returnValue = 2;
                    result = false;
                }

                if (returnValue == 0)
                {
                    Log.write(LogLevel.DEBUG, "Change Boot Order SUCCESSFUL");
                    // InitBootConfigSetting is called only after a successful change; a failed
                    // call leaves the state untouched.
                    InitBootConfigSetting();
                }
                else
                {
                    Log.write(LogLevel.ERROR, "ChangeBootOrder returned error code: " + returnValue);
                    result = false;
                }
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Calls SetBootConfigRole on the boot service linked to the managed host through
        /// CIM_ServiceAffectsElement, passing the boot configuration reference and the role as a
        /// decimal string. A missing host, configuration or service, or any exception, leaves the
        /// result false.
        /// </summary>
        public bool EnableBootConfiguration(IWSManClient wsmanClient, int role)
        {
            bool result = false;
            uint returnValue = 0;
            CimReference managedHostRef = AssociationTraversalUntypedUtils.DiscoverManagedHost(wsmanClient);
            if (managedHostRef != null)
            {
                CimObjectReferencePair bootConfigSetting = GetBootConfigSetting(wsmanClient);
                if (bootConfigSetting.cimReference != null)
                {
                    CimObjectReferencePair bootService = new CimObjectReferencePair(null, null);
                    try
                    {
                        bootService = AssociationTraversalUntypedUtils.GetAssociated(wsmanClient, managedHostRef, "CIM_BootService", "CIM_ServiceAffectsElement");
                    }
                    catch (Exception e)
                    {
                        Log.write(LogLevel.DEBUG, e);
                    }
                    if (bootService.cimObject != null)
                    {
                        CimParams requestParms = new CimParams(bootService.cimObject.XmlNamespace);
                        String[] bootConfigs = new String[1];
                        bootConfigs.SetValue(bootConfigSetting.cimReference.Serialize(false), 0);
                        requestParms.SetOrAddField("BootConfigSetting", bootConfigs);

                        bootConfigs.SetValue(role.ToString(), 0);
                        requestParms.SetOrAddField("Role", bootConfigs);

                        /******** Begin workaround for IPS_BootService missing CreationClassName key field value in boot service association **************/
                        String[] creationClassNameData = ((CimData)bootService.cimObject).GetField("CreationClassName");
                        String[] nameData = ((CimData)bootService.cimObject).GetField("Name");
                        String[] systemCreationClassName = ((CimData)bootService.cimObject).GetField("SystemCreationClassName");
                        String[] systemName = ((CimData)bootService.cimObject).GetField("SystemName");
                        /******** End workaround for IPS_BootService missing CreationClassName key field value in boot service association **************/

                        CimObject.CimKeys selectorSet = new CimObject.CimKeys();
                        CimParams responseParams = null;
                        // The four key values come from fields of the boot service instance
                        // itself. An absent field throws inside this try and is logged.
                        try
                        {
                            selectorSet.cimKeys.Add(new Key("CreationClassName", creationClassNameData[0]));
                            selectorSet.cimKeys.Add(new Key("Name", nameData[0]));
                            selectorSet.cimKeys.Add(new Key("SystemCreationClassName", systemCreationClassName[0]));
                            selectorSet.cimKeys.Add(new Key("SystemName", systemName[0]));
                            returnValue = bootService.cimObject.Invoke("SetBootConfigRole", selectorSet, requestParms, out responseParams);
                        }
                        catch (Exception e)
                        {
                            Log.write(LogLevel.ERROR, e);
                        }
                        // After an exception responseParams is still null, so failed calls also
                        // land here. Success needs both a ReturnValue field and a result of 0.
                        if (responseParams == null || !responseParams.ContainsField("ReturnValue"))
                        {
                            Log.write(LogLevel.ERROR, "Invalid value for outputData");
                        }
                        else if (returnValue == 0)
                        {
                            result = true;
                            Log.write(LogLevel.DEBUG, "SetBootConfigRole SUCCESSFUL");
                        }
                        else
                        {
                            Log.write(LogLevel.ERROR, "SetBootConfigRole returned error code: " + returnValue);
                        }
                    }
                    else
                    {
                        Log.write(LogLevel.ERROR, "Unable to access CIM_BootService for host: " + wsmanClient.Connection.Host);
                    }
                }
            }

            return result;
        }

        private static String INTEL_AMT = "Intel(r) AMT";
        private static String MANAGEABILITY_STANDARD = "Intel(r) Std. Mgt. Subsystem";
        private static String MANAGEABILITY_AMT = "Intel(r) AMT Subsystem";
    }
}
