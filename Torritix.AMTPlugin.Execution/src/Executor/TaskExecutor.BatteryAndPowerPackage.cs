/*
 * Applies a requested power package to a managed machine and turns a battery-data XML document
 * into a BatteryInfo object. ConfigureIntelManageability picks the desktop or mobile table by
 * machine type and looks up the requested key. It checks that key against the firmware version
 * through IsValidPowerPackage, and only if the result is still SUCCESS passes the chosen scheme
 * GUID to SetPowerPackage. SetPowerPackage finds the firmware's power schemes over WS-Management
 * and activates the one whose SchemeGUID matches. One TaskResults object is passed along, and each
 * failing step overwrites its code and description, so the first failure decides the outcome.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Management.Automation;
using System.Xml;
using Torritix.AMTPlugin.Data;
using Torritix.AMTPlugin.Data.Settings;
using Torritix.AMTPlugin.Data.Settings.Connection;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Data.Reports;
using Torritix.AMTPlugin.Data.Reports.BatteryHealth;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Execution.AMTUtils;
using Torritix.AMTPlugin.Utils;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.WSManagement;

namespace Torritix.AMTPlugin.Execution.Executor
{
    partial class TaskExecutor : ITaskExecutor
    {
         public enum RebootOption
         {
             NoReboot = 0,    
             RebootToOS = 1,  
             RebootToBIOS = 2,
             RebootToDiagnostics = 3
         };

        private string firmwareVersion = String.Empty;

        /// <summary>
        /// Reads the root element's child elements by local name and fills the matching BatteryInfo
        /// field, ignoring names it does not recognise. Errors inside the try are logged and
        /// swallowed, so the caller gets the fields set before the failure and defaults for the
        /// rest. Malformed XML fails at LoadXml, before the try, and propagates to the caller.
        /// </summary>
        private static BatteryInfo DeserializeBatteryInfoObject(string xmlValue)
        {
            BatteryInfo batteryInfo = new BatteryInfo();
            XmlDocument xdc = new XmlDocument();
            xdc.LoadXml(xmlValue);

            XmlNamespaceManager nsmgr = new XmlNamespaceManager(xdc.NameTable);

            try
            {
                // Registers the first node's prefix against its namespace URI, so the qualified
                // root name used on the next line resolves in the XPath query.
                nsmgr.AddNamespace(xdc.ChildNodes[0].Prefix, xdc.DocumentElement.GetNamespaceOfPrefix(xdc.ChildNodes[0].Prefix));

                XmlNode rootNode = xdc.SelectSingleNode(xdc.ChildNodes[0].Name, nsmgr);

                if (null != rootNode)
                {
                    for (int i = 0; i < rootNode.ChildNodes.Count; i++)
                    {
                        // Child names are expected in prefix:local form, so "n:Name" yields
                        // "Name". A name without a colon gives a one-element array, and index 1
                        // then throws; the catch ends parsing and keeps the fields read so far.
                        string[] splitNode = rootNode.ChildNodes[i].Name.Split(':');
                        string nodeName = splitNode[1];

                        switch (nodeName)
                        {
                            case BATTERY_STATUS:
                                // Enum.ToObject accepts any integer, so a value with no named
                                // member is stored rather than rejected.
                                batteryInfo.batteryStatus = (BatteryInfo.BatteryStatus)Enum.ToObject(typeof(BatteryInfo.BatteryStatus), ConvertToInt(rootNode.ChildNodes[i].InnerText));
                                break;
                            case CHARGING_STATUS:
                                batteryInfo.chargingStatus = (BatteryInfo.ChargingStatus)Enum.ToObject(typeof(BatteryInfo.ChargingStatus), ConvertToInt(rootNode.ChildNodes[i].InnerText));
                                break;
                            case CHEMISTRY:
                                batteryInfo.chemistry = (BatteryInfo.Chemistry)Enum.ToObject(typeof(BatteryInfo.Chemistry), ConvertToInt(rootNode.ChildNodes[i].InnerText));
                                break;
                            case DESIGN_CAPACITY:
                                // Convert.ToInt32 throws on non-numeric text, such as an empty
                                // element, which the catch below turns into a log entry and the
                                // end of the loop.
                                batteryInfo.DesignCapacity = Convert.ToInt32(rootNode.ChildNodes[i].InnerText);
                                break;
                            case DEVICE_ID:
                                batteryInfo.DeviceID = rootNode.ChildNodes[i].InnerText;
                                break;
                            case ELEMENT_NAME:
                                batteryInfo.ElementName = rootNode.ChildNodes[i].InnerText;
                                break;
                            case ENABLED_STATE:
                                batteryInfo.enabledState = (BatteryInfo.EnabledState)Enum.ToObject(typeof(BatteryInfo.EnabledState), ConvertToInt(rootNode.ChildNodes[i].InnerText));
                                break;
                            case CHARGE_REMAINING:
                                batteryInfo.ChargeRemaining = Convert.ToInt32(rootNode.ChildNodes[i].InnerText);
                                break;
                            case FULL_CHARGE_CAPACITY:
                                batteryInfo.FullChargeCapacity = Convert.ToInt32(rootNode.ChildNodes[i].InnerText);
                                break;
                            case HEALTH_STATE:
                                batteryInfo.healthState = (BatteryInfo.HealthState)Enum.ToObject(typeof(BatteryInfo.HealthState), ConvertToInt(rootNode.ChildNodes[i].InnerText));
                                break;
                            case OP_STATUS:
                                batteryInfo.OpStatus = (BatteryInfo.OperationalStatus)Enum.ToObject(typeof(BatteryInfo.OperationalStatus), ConvertToInt(rootNode.ChildNodes[i].InnerText));
                                break;
                            case REQUESTED_STATE:
                                batteryInfo.requestedState = (BatteryInfo.RequestedState)Enum.ToObject(typeof(BatteryInfo.RequestedState), ConvertToInt(rootNode.ChildNodes[i].InnerText));
                                break;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Log.write(LogLevel.INFO, "EXECUT-DBO1: Error occured {0}" + ex.Message);
            }

            return batteryInfo;
        }

        /// <summary>
        /// Returns a TaskResults for connection.NetworkAddress. It is CONNECTION_FAILED when no
        /// WS-Management client is available, INVALID_INPUT for an UNKNOWN machine type,
        /// NO_CONFIGURATION_CHANGE when the requested key is not in the table, and FAILED when the
        /// firmware version rejects the key. Otherwise it holds whatever SetPowerPackage leaves.
        /// </summary>
        public TaskResults ConfigureIntelManageability(Connection connection, SystemInfo systemInfo, ConfigureIntelManageability configuration)
        {
            Log.write(LogLevel.INFO, "EXECUT-CMT1: Entering with connection: "+connection.ToString() +Log.STR_DELIM +"systemInfo: " +systemInfo.ToString() +Log.STR_DELIM + "configuration: " +configuration.ToString());

            // Starts as SUCCESS; the branches below only downgrade it, and the check before
            // SetPowerPackage relies on it still being SUCCESS.
            TaskResults taskResults = new TaskResults(connection.NetworkAddress, TaskResultCode.SUCCESS);

            IWSManClient wsmanClient = GetWsManClient(connection);
            if (wsmanClient != null)
            {
                String powerPackageGUID = String.Empty;

                // Mobile machines use MobilePowerPackageGUIDs; every other known type, not only
                // desktops, falls through to the DesktopPowerPackageGUIDs branch.
                if (systemInfo.MachineType == MachineType.Notebook)
                {
                    int powerPackageKey = configuration.MobilePowerPackage;

                    // A key missing from the table, such as 0 or 9, is treated as "no change
                    // requested" rather than as an error.
                    if (MobilePowerPackageGUIDs.ContainsKey(powerPackageKey))
                    {
                        // Example: mobile key 3 on firmware "6.0" is in the table but fails
                        // IsValidPowerPackage, giving FAILED with UNSUPPORTED_POWER_PACKAGE.
                        if (IsValidPowerPackage(systemInfo, powerPackageKey))
                        {
                            powerPackageGUID = MobilePowerPackageGUIDs[powerPackageKey];
                        }
                        else
                        {
                            taskResults.ResultCode = TaskResultCode.FAILED;
                            taskResults.ResultDescription = Execution.Properties.ResultDescription.Default.UNSUPPORTED_POWER_PACKAGE;
                            Log.write(LogLevel.INFO, "EXECUT-CMT2: System does not support this power package");
                        }
                    }
                    else
                    {
                        taskResults.ResultCode = TaskResultCode.NO_CONFIGURATION_CHANGE;
                        taskResults.ResultDescription = Execution.Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;
                        Log.write(LogLevel.INFO, "EXECUT-CMT3: No change to configuration requested");
                    }
                }
                else if (systemInfo.MachineType != MachineType.Unknown)
                {
                    int powerPackageKey = configuration.DesktopPowerPackage;

                    if (DesktopPowerPackageGUIDs.ContainsKey(powerPackageKey))
                    {
                        if (IsValidPowerPackage(systemInfo, powerPackageKey))
                        {
                            powerPackageGUID = DesktopPowerPackageGUIDs[powerPackageKey];
                        }
                        else
                        {
                            taskResults.ResultCode = TaskResultCode.FAILED;
                            taskResults.ResultDescription = Execution.Properties.ResultDescription.Default.UNSUPPORTED_POWER_PACKAGE;
                            Log.write(LogLevel.INFO, "EXECUT-CMT4: System does not support this power package");
                        }
                    }
                    else
                    {
                        taskResults.ResultCode = TaskResultCode.NO_CONFIGURATION_CHANGE;
                        taskResults.ResultDescription = Execution.Properties.ResultDescription.Default.NO_CONFIGURATION_CHANGE;
                        Log.write(LogLevel.INFO, "EXECUT-CMT5: No change to configuration requested");
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.INVALID_INPUT;
                    taskResults.ResultDescription = Execution.Properties.ResultDescription.Default.UNIDENTIFIED_MACHINE_TYPE;
                    Log.write(LogLevel.WARN, "EXECUT-CMT6: Unable to determine machine type");
                }

                // powerPackageGUID is set only on the path that keeps SUCCESS, so SetPowerPackage
                // never receives an empty GUID from here.
                if (taskResults.ResultCode == TaskResultCode.SUCCESS)
                {
                    SetPowerPackage(wsmanClient, powerPackageGUID, taskResults);
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.CONNECTION_FAILED;
                taskResults.ResultDescription = Execution.Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.INFO, "EXECUT-CMT7: Exiting with taskResults : "+taskResults.ToString());

            return taskResults;
        }

        /// <summary>
        /// From firmware "6.0" upward only keys 1 and 5 pass, while below it every key that reached
        /// here passes. The version is compared by number, so "7.1" and "11.0" count as at least
        /// "6.0" and allow only 1 and 5, while "5.2" allows any key.
        /// </summary>
        bool IsValidPowerPackage(SystemInfo systemInfo, int powerPackageKey)
        {
            bool isValid = true;

            if (IsFirmwareVersionAtLeast(systemInfo.FirmwareVersion, "6.0"))
            {
                isValid = (powerPackageKey == 1 || powerPackageKey == 5);
            }

            return isValid;
        }

        /// <summary>
        /// Activates the firmware power scheme whose SchemeGUID equals powerPackageGUID and reports
        /// failure through the taskResults passed in. On success it leaves taskResults unchanged,
        /// so the caller's SUCCESS stays.
        /// </summary>
        private static void SetPowerPackage(IWSManClient wsmanClient, string powerPackageGUID, TaskResults taskResults)
        {
            string hostGuid = string.Empty;
            // Locates the managed system; a null reference is reported as INVALID_INPUT with
            // LOST_CONNECTION.
            CimReference systemRef = AssociationTraversalTypedUtils.DiscoverIntelAMT(wsmanClient, out hostGuid);
            
            if (systemRef != null)
            {
                // Collects the power schemes linked to the system through CIM_ElementSettingData;
                // an empty or null result gives FAILED with NO_POWER_PACKAGES.
                Collection<CimBase> elements = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient, systemRef, typeof(AMT_SystemPowerScheme), typeof(CIM_ElementSettingData));
                if (elements != null && elements.Count > 0)
                {
                    bool powerPackageFound = false;

                    foreach (AMT_SystemPowerScheme element in elements)
                    {
                        // The match is exact string equality against the table value, so stored
                        // identifiers must be in the same text form the firmware reports. Only the
                        // first match is applied.
                        if (element.SchemeGUID == powerPackageGUID)
                        {
                            element.SetPowerScheme();
                            powerPackageFound = true;
                            break;
                        }
                    }

                    if (!powerPackageFound)
                    {
                        taskResults.ResultCode = TaskResultCode.FAILED;
                        taskResults.ResultDescription = Execution.Properties.ResultDescription.Default.UNSUPPORTED_POWER_PACKAGE;
                    }
                }
                else
                {
                    taskResults.ResultCode = TaskResultCode.FAILED;
                    taskResults.ResultDescription = Execution.Properties.ResultDescription.Default.NO_POWER_PACKAGES;
                    Log.write(LogLevel.INFO, "EXECUT-SPP1: No AMT_SystemPowerScheme object found for host: " + wsmanClient.Connection.Host);
                }
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.INVALID_INPUT;
                taskResults.ResultDescription = Execution.Properties.ResultDescription.Default.LOST_CONNECTION;
            }
        }

        static string INTEL_AMT = "Intel(r) AMT";
        static string MANAGEABILITY_STANDARD = "Intel(r) Std. Mgt. Subsystem";
        static string MANAGEABILITY_AMT = "Intel(r) AMT Subsystem";

        /// <summary>
        /// Maps a configuration's DesktopPowerPackage number (1 to 7) to the identifier compared
        /// with SchemeGUID; any other number means no change.
        /// </summary>
        public static Dictionary<int, string> DesktopPowerPackageGUIDs = new Dictionary<int, string> 
        {
            {1, "lE+DEvsQT9yWjh4jKwyQZQ==" },
            {2, "oYYAq5p/TEKm5rskOildng==" },
            {3, "coarrJa0SOKbnpt9+Rx/1A==" },
            {4, "ezLNTWu+Q4mmKk172NvQJg==" },
            {5, "cyJzRiPcQy+pihPTeYLYVQ==" },
            {6, "xRmkum5vjU2yJ1F/fkWV2w==" },
            {7, "1gvj7QTFLEa3ctGAGO4vxA==" }
        };

        /// <summary>
        /// Mobile counterpart with keys 1 to 5, used only when the machine type is MOBILE.
        /// </summary>
        public static Dictionary<int, string> MobilePowerPackageGUIDs = new Dictionary<int, string> 
        {
            {1, "djmXEQtWUEOIcJgS85G1YA==" },
            {2, "JtMcdocIx0u7Xzh0QxWl/w==" },
            {3, "Uw4I22wP2Uiy0olY0/EVbg==" },
            {4, "BV3Vtkykh02lqLR8FN7aXw==" },
            {5, "MIAN7gnAeEOvKHhootu+Og==" }
       };
    }
}
