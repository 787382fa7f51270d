/*
 * Writes warranty results as CSV rows, one per entitlement, each repeating the asset's header
 * columns. The column header line is written only when the file is first created. Before
 * appending, WriteInfo reads the whole file and skips the write when the exact block of rows for
 * this asset is already present, so rerunning for the same assets does not duplicate lines.
 * Dispose has nothing to close. Errors are printed and reported as a false return.
 */
using System;
using System.IO;

using Torritix.WarrantyInfo.com.torritix.xserv;

namespace Torritix.WarrantyInfo
{
    class WarrantyInfoCsvWriter : IWarrantyInfoWriter
    {
        #region IWarrantyInfoWriter Members
        string _filePath = "";

        /// <summary>
        /// Fourteen columns: seven asset fields followed by seven entitlement fields. Every row
        /// WriteInfo builds must keep that count and order.
        /// </summary>
        const string HEADER = "Service Tag,System ID,Build,Region,LOB,System Model,Ship Date,Service Level Code,Service Level Description,Provider,Start date,End Date,Days Left,Entitlement Type";

        public bool Initialize(string fileName)//throws Exception
        {
            try
            {
                // An empty name selects a dated default with the same MM_dd pattern as the XML
                // writer, but a .csv extension.
                _filePath = fileName == "" ? DefaultFile : fileName;

                StreamWriter file = null;
                if (!File.Exists(_filePath))
                {
                    file = File.AppendText(_filePath);

                    file.WriteLine(HEADER);

                    file.Flush();

                    file.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);

                return false;
            }

            return true;
        }

        public string FileName
        {
            get
            {
                return _filePath;
            }
        }

        public bool Dispose()//throws Exception
        {
            return true;
        }

        public bool WriteInfo(AssetHeaderData assetHeader, EntitlementData[] entitlements)//throws Exception
        {
            try
            {
                if (!File.Exists(_filePath))//throws Exception
                {
                    if (!Initialize(_filePath))
                    {
                        return false;
                    }
                }

                String serviceTag;
                serviceTag = assetHeader.ServiceTag;
                if (serviceTag != null) serviceTag = serviceTag.Trim();

                String systemID = assetHeader.SystemID;
                if (systemID != null) systemID = systemID.Trim();

                String buid = assetHeader.Buid;
                if (buid != null) buid = buid.Trim();

                String region = assetHeader.Region;
                if (region != null) region = region.Trim();

                String systemType = assetHeader.SystemType;
                if (systemType != null) systemType = systemType.Trim();

                String systemModel = assetHeader.SystemModel;
                if (systemModel != null) systemModel = systemModel.Trim();


                // The service tag and ship date are written unquoted. The five fields between them
                // are wrapped in double quotes so commas inside them stay within one field. This
                // builds the seven-field prefix shared by every row of the asset.
                string header = serviceTag + ",\"" + systemID + "\",\"" + buid + "\",\"" + region +
                    "\",\"" + systemType + "\",\"" + systemModel + "\"," + assetHeader.SystemShipDate.ToString("yyyy-MM-dd HH:mm:ss");

                string entitlementRows = "";
                if (entitlements != null && entitlements.Length >= 1)//we dont want to write just the header..so we will have atleast 1 row of entitlement
                {
                    foreach (EntitlementData entitlement in entitlements)
                    {
                        if (entitlement == null)
                            continue;

                        String serviceLevelCode = entitlement.ServiceLevelCode;
                        if (serviceLevelCode != null) serviceLevelCode = serviceLevelCode.Trim();

                        String serviceLevelDescription = entitlement.ServiceLevelDescription;
                        if (serviceLevelDescription != null) serviceLevelDescription = serviceLevelDescription.Trim();

                        String provider = entitlement.Provider;
                        if (provider != null) provider = provider.Trim();

                        // Each row is the asset prefix plus seven entitlement fields. The three
                        // text fields are quoted, and the dates, DaysLeft and EntitlementType are
                        // not.
                        string entitlementRow = header + ",\"" + serviceLevelCode +
                            "\",\"" + serviceLevelDescription +
                            "\",\"" + provider +
                            "\"," + entitlement.StartDate.ToString("yyyy-MM-dd HH:mm:ss") +
                            "," + entitlement.EndDate.ToString("yyyy-MM-dd HH:mm:ss") +
                            "," + entitlement.DaysLeft.ToString() +
                            "," + entitlement.EntitlementType;

                        // Rows are joined with "\n", while the header line written by WriteLine
                        // ends with Environment.NewLine.
                        entitlementRows = entitlementRows + entitlementRow + "\n";
                    }
                }
                else
                {
                    // An asset without entitlements gets one row: seven prefix fields plus seven
                    // empty ones, making the fourteen columns of the header.
                    entitlementRows = entitlementRows + header + ",,,,,,,\n";
                }

                //we want to avoid writing duplicates to the file..if a service tag already exists with the same info
                //we dont need to write it again. I know I should be using a DB but this works and is quite light weight
                StreamReader inputfileReader = new StreamReader(_filePath);
                string inputfileStr = inputfileReader.ReadToEnd();
                inputfileReader.Close();

                if (!inputfileStr.Contains(entitlementRows))
                {
                    // Commit the changes. 
                    StreamWriter file = File.AppendText(_filePath);
                    file.Write(entitlementRows);

                    file.Flush();
                    file.Close();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }

            return true;
        }
        #endregion


        private string DefaultFile
        {
            get
            {
                DateTime now = System.DateTime.Now;
                return "Warranty_Information_" + now.ToString("MM_dd") + ".csv";
            }
        }

    }
}
