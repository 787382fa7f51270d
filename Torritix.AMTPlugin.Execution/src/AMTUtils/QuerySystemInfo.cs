using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Torritix.AMTPlugin.Data.Settings.Connection;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Intel.Manageability.Cim;
using Intel.Manageability.Cim.Typed;
using Intel.Manageability.WSManagement;

namespace Torritix.AMTPlugin.Execution.AMTUtils
{
    /// <summary>
    /// Reads identity, BIOS, firmware and chassis data from a client's management firmware over
    /// WS-Management and turns the outcome into a TaskResults for the caller.
    /// </summary>
    public class QuerySystemInfo
    {
        private const String INSTANCE_INTEL_AMT = "Intel(r) AMT";
        private const String INSTANCE_MANAGED_SYSTEM = "ManagedSystem";
        private const String UNAUTHORIZED_ERROR = "401";
        private const String ASSET_TAG_DEFAULT = "CIM_Chassis";

        /// <summary>
        /// The result starts as INCOMPLETE and stays so on success, so a caller must not read
        /// INCOMPLETE as a failure. GENERAL_ERROR means the client answered but a query failed;
        /// NONE_ACCESSIBLE means no usable client.
        /// </summary>
        public TaskResults GetSystemInfo(Connection connection, SystemInfo systemInfo)
        {
            Log.write(LogLevel.TRACE, "Entering QuerySystemInfo with connection: " + connection.ToString());

            TaskResults taskResults = new TaskResults(connection.NetworkAddress,TaskResultCode.INCOMPLETE);
            IWSManClient wsmanClient = GetWsManClient(connection);
            
            
            if (wsmanClient != null)
            {
                // systemInfo may be partly filled even when this returns false, because each step
                // writes its fields before a later step fails.
                if (!querySystemInfo(wsmanClient, systemInfo))
                {
                    taskResults.ResultCode = TaskResultCode.GENERAL_ERROR;
                    taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.SYSTEMINFO_ACCESS_ERROR;
                };
            }
            else
            {
                taskResults.ResultCode = TaskResultCode.NONE_ACCESSIBLE;
                taskResults.ResultDescription = Torritix.AMTPlugin.Execution.Properties.ResultDescription.Default.CLIENT_UNAVAILABLE;
            }

            Log.write(LogLevel.TRACE, "Exiting QuerySystemInfo with taskResults : " + taskResults.ToString());

            return taskResults;
        }


        /// <summary>
        /// Query DMTF CIM objects for data and calls functions and performs translations and assignments
        /// to create a fully populated and usable systemInfo object.
        /// </summary>
        /// <param name="wsmanClient">a valid IWSManClient object bound to a AMT console client</param>
        /// <param name="systemInfo">a SystemInfo object that will be filled with the data returned from the AMT client</param>
        /// <returns>true on successful  access, false otherwise</returns>
        private static Boolean querySystemInfo(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            Log.write(LogLevel.TRACE, "Entering QuerySystemInfo querySystemInfo ");

            Boolean retVal = false;
            // The firmware version is read first; a lookup that finds no version leaves it as an
            // empty string, and a failed query makes this return false.
            try
            {
                systemInfo.FirmwareVersion = GetFwVersion(wsmanClient);
            }
            catch (Exception e)
            {
                Log.write(LogLevel.INFO, "Error reading firmware version for host: ", wsmanClient.Connection.Host);
                return false;
            }

            // read all the cim objects
            if (GetHostAndDomainName(wsmanClient, systemInfo) &&
                (GetBIOSVersion(wsmanClient, systemInfo)) &&
                (GetChassisInfo(wsmanClient, systemInfo)))
            {
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Gets host and domain name from AMT_GeneralSettings CIM class
        /// </summary>
        /// <param name="wsmanClient"></param>
        /// <param name="systemInfo"></param>
        /// <returns>true on success, false otherwise</returns>
        private static Boolean GetHostAndDomainName(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            Log.write(LogLevel.TRACE, "Entering QuerySystemInfo GetHostAndDomainName ");

            Boolean retVal = true;
            // read AMT_GeneralSettings CIM class
            try
            {
                AMT_GeneralSettings AMT_GeneralSettings = new AMT_GeneralSettings(wsmanClient);
                AMT_GeneralSettings.Get();
                // Only fields the firmware reports are copied, so a missing host or domain name
                // leaves the old value in systemInfo.
                if (AMT_GeneralSettings.DomainNameExist)
                {
                    systemInfo.DomainName = AMT_GeneralSettings.DomainName;
                }
                if (AMT_GeneralSettings.HostNameExist)
                {
                    systemInfo.HostName = AMT_GeneralSettings.HostName;
                }
            }
            catch (Exception e)
            {
                retVal = false;
                Log.write(LogLevel.INFO, "Error accessing AMT_GeneralSettings for host: ", wsmanClient.Connection.Host);
            }
            return retVal;
        }

        /// <summary>
        /// Gets BIOS version from CIM_BIOSElement CIM class
        /// </summary>
        /// <param name="wsmanClient"></param>
        /// <param name="systemInfo"></param>
        /// <returns>true on success, false otherwise</returns>
        private static Boolean GetBIOSVersion(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            Log.write(LogLevel.TRACE, "Entering QuerySystemInfo GetBIOSVersion ");

            Boolean retVal = true;
            // read CIM_BIOSElement CIM class
            try
            {
                CIM_BIOSElement CIM_BIOSElement = new CIM_BIOSElement(wsmanClient);
                CIM_BIOSElement.Get();
                systemInfo.BiosVersion = CIM_BIOSElement.Version;
            }
            catch (Exception e)
            {
                retVal = false;
                Log.write(LogLevel.INFO, "Error accessing CIM_BIOSElement for host: ", wsmanClient.Connection.Host);
            }
            return retVal;
        }

        /// <summary>
        /// Gets chassis info from CIM_ComputerSystem and CIM_Chassis CIM classes
        /// </summary>
        /// <param name="wsmanClient"></param>
        /// <param name="systemInfo"></param>
        /// <returns>true on success, false otherwise</returns>
        private static Boolean GetChassisInfo(IWSManClient wsmanClient, SystemInfo systemInfo)
        {
            Log.write(LogLevel.TRACE, "Entering QuerySystemInfo GetChassisInfo ");

            // These defaults are set before any query, so on failure the caller sees UNKNOWN and
            // empty strings instead of older values. ServiceTag gets no default and keeps its old
            // value when no serial number is reported.
            systemInfo.MachineType = MachineType.Unknown;
            systemInfo.MachineModel = String.Empty;
            systemInfo.AssetTag = String.Empty;
            systemInfo.OsVersion = String.Empty;
            CIM_ComputerSystem CIM_ComputerSystem = GetCIMComputerSystem(wsmanClient, INSTANCE_MANAGED_SYSTEM);
            if (CIM_ComputerSystem != null)
            {
                // An empty Dedicated array leaves the type UNKNOWN; only the first entry is
                // checked, and any value but 33 counts as FIXED.
                if (CIM_ComputerSystem.Dedicated.Length > 0)
                {
                    if (CIM_ComputerSystem.Dedicated[0] == 33)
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
                Log.write(LogLevel.TRACE, "Unable to access CIM_ComputerSystem 'ManagedSystem' instance");
                return false;
            }

            CimReference cimRef = AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient);
            if (cimRef != null)
            {
                // The chassis is reached from the managed host through the
                // CIM_ComputerSystemPackage association, not by a direct enumeration.
                CIM_Chassis CIM_Chassis = (CIM_Chassis)(AssociationTraversalTypedUtils.GetAssociated(wsmanClient, cimRef, typeof(CIM_Chassis), typeof(CIM_ComputerSystemPackage)));
                if (CIM_Chassis != null)
                {
                    if (CIM_Chassis.ModelExist)
                    {
                        systemInfo.MachineModel = CIM_Chassis.Model.Trim();
                    }
                    if (CIM_Chassis.SerialNumberExist)
                    {
                        systemInfo.ServiceTag = CIM_Chassis.SerialNumber.Trim();
                    }
                    // A tag equal to the class name "CIM_Chassis" counts as unset and leaves
                    // AssetTag empty. Tag is compared before it is trimmed, so a padded default
                    // still gets through.
                    if (CIM_Chassis.Tag != ASSET_TAG_DEFAULT)
                    {
                        systemInfo.AssetTag = CIM_Chassis.Tag.Trim();
                    }
                    // This value is fixed and is not read from the client.
                    systemInfo.OsVersion = "Windows 7";
                }
                else
                {
                    Log.write(LogLevel.INFO, "Unable to access CIM_Chassis for host: " + wsmanClient.Connection.Host);
                    return false;
                }
            }
            else
            {
                Log.write(LogLevel.INFO, "Unable to access managed host for: " + wsmanClient.Connection.Host);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Returns null when the client cannot be built or does not answer the probe, and the
        /// caller treats null as an unreachable client.
        /// </summary>
        private static IWSManClient GetWsManClient(Connection connection)
        {
            Log.write(LogLevel.TRACE, "{0} :: Entering GetWSManClient with connection: {1}", DateTime.Now, connection.ToString());
            IWSManClient wsmanClient = null;
            try
            {
                wsmanClient = new DotNetWSManClient(connection.NetworkAddress,
                                            connection.Username,
                                            connection.Password,
                                            connection.Tls,
                                            connection.Kerberos,
                                            "",
                                            null); // no proxy
            }
            catch (Exception e)
            {
                Log.write(LogLevel.INFO, "Exception thrown while attempting to instantiate DotNetWSManClient");
                Log.write(LogLevel.INFO, e, "");
            }


            if (wsmanClient != null)
            {
                try
                {
                    // Building the client does not contact the host, so this enumeration is a
                    // cheap round trip that proves reachability and credentials before any real
                    // query. Only WSManException is caught here; other exceptions reach the
                    // caller.
                    CIM_PhysicalMemory.Enumerate(wsmanClient);
                }
                catch (WSManException e)
                {
                    Log.write(LogLevel.INFO, "Unable to communicate with client.Bad user name/password");
                    Log.write(LogLevel.TRACE, e.Message);
                    return null;
                }
            }

            return wsmanClient;
        }

        private static String GetFwVersion(IWSManClient wsmanClient)
        {
            Log.write(LogLevel.TRACE, "Entering QuerySystemInfo GetFwVersion ");

            // Get the Firmware version
            String fwVersion = "";
            // Unlike the other queries this call is not inside a try block; querySystemInfo catches
            // a transport failure here and returns a false result.
            Collection<CimBase> associatedObjects = AssociationTraversalTypedUtils.EnumerateAssociated(wsmanClient,
                                      AssociationTraversalTypedUtils.DiscoverManagedHost(wsmanClient),
                                        typeof(CIM_SoftwareIdentity),
                                        typeof(CIM_InstalledSoftwareIdentity),
                                        null as List<KeyValuePair<String, String>>);

            if (associatedObjects != null)
            {
                foreach (CimBase cimbase in associatedObjects)
                {
                    CIM_SoftwareIdentity siInstance = (CIM_SoftwareIdentity)cimbase;
                    if (siInstance.InstanceIDExist && siInstance.InstanceID == "AMT FW Core Version" && siInstance.VersionStringExist)
                    {
                        fwVersion = siInstance.VersionString;
                    }
                }
                // The second pass runs only after the first has set the core version, so the build
                // number is always appended after it, as in "8.1.40" + "." + "1254" giving
                // "8.1.40.1254". With no core version the result starts with a dot, as in ".1254".
                foreach (CimBase cimbase in associatedObjects)
                {
                    CIM_SoftwareIdentity siInstance = (CIM_SoftwareIdentity)cimbase;
                    if (siInstance.InstanceIDExist && siInstance.InstanceID == "Build Number" && siInstance.VersionStringExist)
                    {
                        fwVersion = fwVersion + "." + siInstance.VersionString;
                    }
                }
            }
            return fwVersion;
        }

        /// <summary>
        /// Helper method to build a <see cref="CIM_ComputerSystem"/> object by filling in the key as defined
        /// by the CIM_ComputerSystem.CimKeys object.
        /// 
        /// This is a valuable routine that can be used when you already know the value(s) of the key(s) for the object
        /// of interest and want to use that to retrieve/build a full object.
        /// </summary>
        public static CIM_ComputerSystem GetCIMComputerSystem(IWSManClient wsmanClient, String instanceName)
        {
            Log.write(LogLevel.TRACE, "Entering QuerySystemInfo GetCIMComputerSystem " + wsmanClient.ToString() + " " + instanceName);

            CIM_ComputerSystem CIMComputerSystem = null;

            //Fill in keys
            CIM_ComputerSystem.CimKeys computersystemKey = new CIM_ComputerSystem.CimKeys();
            computersystemKey.Name = instanceName;

            //Now enumerate to build object
            try
            {
                // Only WSManException is caught; any other failure propagates to the caller. An
                // empty result returns null just like an error.
                Collection<CIM_ComputerSystem> computerSystems = CIM_ComputerSystem.Enumerate(wsmanClient, computersystemKey);
                //Verify an object was built
                if (computerSystems.Count > 0)
                {
                    //since we specified keys we know there is only a single object
                    CIMComputerSystem = computerSystems[0];
                }
            }
            catch (WSManException e)
            {
                Log.write(LogLevel.TRACE,e, "");
                return null;
            }
            return CIMComputerSystem;
        }

    }
}
