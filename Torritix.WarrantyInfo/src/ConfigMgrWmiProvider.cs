/*
 * Reads serial numbers of machines through WMI instead of OLE DB. BestAvailableSccmWmiNamespace
 * finds a site namespace below root\SMS, and its result can serve as the scope for
 * GetServiceTagList. GetServiceTagList runs a joined WQL query there and collects the non-empty
 * serial numbers. Both members catch WMI errors, log them and fall back to an empty string or a
 * partial list.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace Torritix.WarrantyInfo
{
    public class ConfigMgrWmiProvider
    {
        /// <summary>
        /// Enumerates the child namespaces of root\SMS whose names match "site_%" and returns the
        /// first non-empty one as a full path. For example, a namespace named site_ABC gives
        /// root\SMS\site_ABC. In WQL LIKE the underscore matches any single character. Returns an
        /// empty string when nothing matches or on a ManagementException; other exception types are
        /// not caught.
        /// </summary>
        public string BestAvailableSccmWmiNamespace
        {
            get
            {
                //For SCCM 2007 and above, WMI Namespaces look like: root\SMS\site_XXX
                //Earlier versions, root\SMS\SiteXXX But backwards compatibility ignored here for now
                string sccmWmiRootNamespace = @"root\SMS";
                const string SITE_QUERY_SCCM_07 = @"select name from __NAMESPACE where name like 'site_%'";
                try
                {
                    using (ManagementObjectSearcher moSearcher = new ManagementObjectSearcher(sccmWmiRootNamespace, SITE_QUERY_SCCM_07))
                    using (ManagementObjectCollection moResults = moSearcher.Get())
                    foreach (ManagementObject moSearcherResult in moResults)
                    {
                        object moPropertyValue = (string)moSearcherResult["name"];
                        // A null or empty name is skipped, and the loop moves on to the next
                        // namespace.
                        if (null != moPropertyValue && moPropertyValue.ToString() != "")
                        {
                            return sccmWmiRootNamespace + "\\" + moPropertyValue.ToString();
                        }
                    }
                }
                catch (ManagementException error)
                {
                    string message = "WARRAN-BAS1: An error occured in retrieving WMI Namespace for SCCM Data: " + error.Message;
                    Logger.log(message, LoggingOption.ShowOnConsole);
                } //We dont want exception if WMI Namespace does not have a site code

                // Reached when no site namespace was found or the query failed; callers get an
                // empty string rather than an exception.
                return "";
            }
        }


        /// <summary>
        /// Applies the same manufacturer and enclosure filter as the OLE DB query in
        /// ConfigMgrDataProvider, but against WMI classes in the namespace WmiScope. Null or empty
        /// serial numbers are skipped.
        /// </summary>
        public List<string> GetServiceTagList(string WmiScope)
        {
            List<string> serviceTagList = new List<string>();
            try
            {
                Logger.log("WARRAN-GST1: WMI Query done at : " + WmiScope);

                //System enclosure which has serial tags are the stored in Tag0 value of System Enclosure.
                //Ref http://msdn.microsoft.com/en-us/library/cc143094.aspx 
                string WmiQuery = @"select SMS_G_System_SYSTEM_ENCLOSURE.SerialNumber 
                                    from   SMS_G_System_COMPUTER_SYSTEM inner join
                                    SMS_G_System_SYSTEM_ENCLOSURE on SMS_G_System_COMPUTER_SYSTEM.ResourceID = SMS_G_System_SYSTEM_ENCLOSURE.ResourceID
                                    where  (SMS_G_System_COMPUTER_SYSTEM.Manufacturer LIKE 'torritix%') and (SMS_G_System_SYSTEM_ENCLOSURE.Tag = 'System Enclosure 0')";

                using (ManagementObjectSearcher moSearcher = new ManagementObjectSearcher(WmiScope, WmiQuery))
                using (ManagementObjectCollection moResults = moSearcher.Get())
                foreach (ManagementObject moSearcherResult in moResults)
                {
                    object moPropertyValue = (string)moSearcherResult["SerialNumber"];
                    if (null != moPropertyValue && moPropertyValue.ToString() != "")
                    {
                        serviceTagList.Add(moPropertyValue.ToString());
                    }
                }
                Logger.log("WARRAN-GST2: GetServiceTagList adding serial numbers.");
            }
            catch (System.Runtime.InteropServices.COMException error)
            {
                string message = "\nWARRAN-GST3: Unable to reach the remote host...\n" +
                                 "Please check whether you have entered the correct Full Computer Name or IP Address for SCCM WMI.\n" +
                                 "Error Message: " + error.Message + "\n";
                Logger.log(message, LoggingOption.ShowOnConsole);
                return serviceTagList;
            }

            catch (ManagementException error)
            {
                string message = "WARRAN-GST4: An error occured while retrieving serial number at " + WmiScope + "\n Error Message: " + error.Message;
                Logger.log(message, LoggingOption.ShowOnConsole);
                return serviceTagList;
            }
            catch (Exception error)
            {
                string message = "WARRAN-GST5: An unknown error occured while retrieving serial number at " + WmiScope + "\nError Message: " + error.Message + "\n";
                Logger.log(message, LoggingOption.ShowOnConsole);
                return serviceTagList;
            }
            return serviceTagList;
        }
    }
}
