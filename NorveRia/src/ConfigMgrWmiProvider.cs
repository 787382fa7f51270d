/*
 * Locates a site namespace under the WMI namespace root\SMS and queries it for enclosure serial
 * numbers. BestAvailableSccmWmiNamespace lists the child namespaces whose names match site_% and
 * returns the first non-empty one joined to root\SMS. GetServiceTagList takes such a namespace
 * path, or a remote form of it, as its scope. Both members catch only ManagementException and log
 * it to the console and the log file. They then fall back to an empty string or to the list
 * gathered so far.
 */
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace NorveRia
{
    public class ConfigMgrWmiProvider
    {
        public string BestAvailableSccmWmiNamespace
        {
            get
            {
                try
                {
                    //First identify a valid ConfigMgrSites
                    string wmiScope = @"root\SMS";
                    // The LIKE pattern picks out the site namespaces by name, and only the name
                    // column is read from each result.
                    string wmiQuery = @"select name from __NAMESPACE where name like 'site_%'";

                    using (ManagementObjectSearcher mos = new ManagementObjectSearcher(wmiScope, wmiQuery))
                    using (ManagementObjectCollection sites = mos.Get())
                    foreach (ManagementObject site in sites)
                    {
                        // A null property stays null here and is rejected by the check below,
                        // along with an empty name.
                        object obj = (string)site["name"];
                        if (obj != null && obj.ToString() != "")
                        {
                            // Append the site name to the scope to obtain the site WMI namespace
                            string siteString = obj.ToString();
                            // Only the first site with a non-empty name is used, and any later
                            // sites are ignored. For a namespace named site_ABC the result is
                            // root\SMS\site_ABC.
                            string wmiNamespace = wmiScope + @"\" + siteString;
                            return wmiNamespace;
                        }
                    }
                }
                catch (ManagementException e)
                {
                    string message = "An error occured in retrieving WMI Namespace for SCCM Data: " + e.Message;
                    Logger.log(message, LoggingOption.ShowOnConsole);
                }

                // Reached when no site name qualifies or the query failed, so callers get an empty
                // string rather than null.
                return "";
            }
        }


        /// <summary>
        /// This method uses the Wmi query to get the service tag from the Configuration Manager
        /// </summary>
        /// <param name="WmiScope">
        /// Example for WMI Scope: "\\\\<SCCM Server>\\root\\sms\\site_XYZ";
        /// </param>
        /// <returns></returns>
       
        public List<string> GetServiceTagList(string WmiScope)
        {
            // Multiple servicetags will be given back. 
            List<string> serviceTagList = new List<string>();
            try
            { 
                Logger.log("WMI Query done at : " + WmiScope);
                // Joins computer-system rows to enclosure rows on ResourceID and keeps only
                // systems whose Manufacturer matches the prefix pattern. It keeps only the
                // enclosure tagged System Enclosure 0, so each matching system gives at most one
                // serial number.
                string wmiQuery = @"select SMS_G_System_SYSTEM_ENCLOSURE.SerialNumber 
                                    from   SMS_G_System_COMPUTER_SYSTEM inner join
                                    SMS_G_System_SYSTEM_ENCLOSURE on SMS_G_System_COMPUTER_SYSTEM.ResourceID = SMS_G_System_SYSTEM_ENCLOSURE.ResourceID
                                    where  (SMS_G_System_COMPUTER_SYSTEM.Manufacturer LIKE 'torritix%') and (SMS_G_System_SYSTEM_ENCLOSURE.Tag = 'System Enclosure 0')";


                using (ManagementObjectSearcher mos = new ManagementObjectSearcher(WmiScope, wmiQuery))
                using (ManagementObjectCollection enclosures = mos.Get())
                foreach (ManagementObject enclosure in enclosures)
                {
                    object serviceTag = (string)enclosure["SerialNumber"];
                    // Null and empty serial numbers are skipped. Duplicates are kept, so two
                    // records with the same serial give two entries.
                    if (serviceTag != null && serviceTag.ToString() != "")
                    {
                        serviceTagList.Add(serviceTag.ToString());
                    }
                }
            }
            catch (ManagementException e)
            {
                string message = "An error occured while retrieving serial number at " + WmiScope + ": " + e.Message;
                Logger.log(message, LoggingOption.ShowOnConsole);
                // Tags read before the failure stay in the returned list, so the caller can tell a
                // partial list from a complete one only through the log.
                return serviceTagList;
            }


            return serviceTagList;
        }
    }

    
}
