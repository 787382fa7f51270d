/*
 * Writes each asset's header and its non-null entitlements to the console as the
 * IWarrantyInfoWriter. Initialize ignores its file name and Dispose has nothing to release, so
 * both always return true, and FileName is always empty.
 */
using System;


namespace NorveRia
{
    /// <summary>
    /// A sample implementation of the IWarrantyInfoWriter
    /// This just blindly writes the warranty information to the console
    /// 
    /// </summary>

    public class WarrantyInfoConsoleWriter : IWarrantyInfoWriter
    {
        #region IWarrantyInfoWriter Members

        public bool Initialize(string fileName)
        {
            return true;
        }

        public string FileName
        {
            get { return ""; }
        }

        public bool Dispose()
        {
            // nothing to flush to the disk in this example
            return true;
        }

        /// <summary>
        /// A null or empty entitlement array prints only the header line, and null entries are
        /// skipped. Dates print through default DateTime formatting, not
        /// StringFormat.WARRANTY_INFO_DATE. The method always returns true.
        /// </summary>
        public bool WriteInfo(com.torritix.xserv.AssetHeaderData assetHeader, com.torritix.xserv.EntitlementData[] entitlements)
        {
            Console.WriteLine("ServiceTag:" + assetHeader.ServiceTag + 
                " Model " + assetHeader.SystemModel + 
                " System Type " + assetHeader.SystemType + 
                " ShipDate " + assetHeader.SystemShipDate);
            // render the entitlement information
            if (entitlements != null && entitlements.Length > 0)
            {
                foreach (com.torritix.xserv.EntitlementData e in entitlements)
                {
                    if (e != null)
                    {
                        Console.WriteLine("Entitlement: provider: " + e.Provider +
                            " serviceLevelCode " + e.ServiceLevelCode +
                            " startDate " + e.StartDate +
                            " endDate " + e.EndDate +
                            " type " + e.EntitlementType);
                    }
                }
            }
            return true;
        }
        #endregion
    }
}
