/*
 * Writes warranty records to a CSV file whose columns match CsvAssetData.FIELD_INDEX. Initialize
 * picks the path and writes the header only when the file is new, and WriteInfo appends one row
 * per entitlement for an asset. Dispose has no work to do. Each method that can fail catches the
 * exception, prints its message to the console and returns false instead of throwing.
 */
using System;
using System.IO;


namespace NorveRia
{
    internal class WarrantyInfoCsvWriter : IWarrantyInfoWriter
    {
        private string _filePath = "";
        /// <summary>
        /// Fourteen column names, and every row written below has the same fourteen columns in this
        /// order.
        /// </summary>
        private const string HEADER = "Service Tag,System ID,Build,Region,LOB,System Model,Ship Date,Service Level Code,Service Level Description,Provider,Start date,End Date,Days Left,Entitlement Type";
        
        #region Constructor

        #endregion

        #region Interface Methods
        public bool Initialize(string fileName)
        {

            try
            {
                // An empty name selects DefaultFile, a relative path resolved against the current
                // directory; any other name is used as given.
                _filePath = (fileName == "") ? DefaultFile : fileName;

                //Create the file if it doesn't exist. otherwise append to it.
                StreamWriter sw = null;


                // Only a new file gets the header. An existing file, such as one from an earlier
                // run on the same day, is appended to without a second header.
                if (!File.Exists(_filePath))
                {
                    // Open the file or create it if it doesn't previously exist.
                    sw = File.AppendText(_filePath);

                    sw.WriteLine(HEADER);
                    sw.Flush();
                    sw.Close();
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
            get { return _filePath; }
        }

        /// <summary>
        /// No stream stays open between calls, so there is nothing to release.
        /// </summary>
        public bool Dispose()
        {
            return true;             
        }

        #endregion

        #region Helper Methods

        //The Document: The data is going to be CSV so that in future
        // if we support writing data to multiple format (such as DB) then
        // content generator method does not need to worry about the format.

        public bool WriteInfo(com.torritix.xserv.AssetHeaderData assetHeader, com.torritix.xserv.EntitlementData[] entitlements)
        {
            try
            {
                // If the file has disappeared since Initialize, calling Initialize again recreates
                // it and writes the header again.
                if (!File.Exists(_filePath))
                    if (!Initialize(_filePath))
                        return false;

                // Open the file or create it if it doesn't previously exist.
                StreamWriter sw = File.AppendText(_filePath);

                //Process the Data
                string serviceTag = assetHeader.ServiceTag;
                // Each header field is trimmed when present, and a null value concatenates below
                // as an empty string.
                if (serviceTag != null)
                    serviceTag = serviceTag.Trim();
                string systemID = assetHeader.SystemID;
                if (systemID != null)
                    systemID = systemID.Trim();
                string buid = assetHeader.Buid;
                if (buid != null)
                    buid = buid.Trim();
                string region = assetHeader.Region;
                if (region != null)
                    region = region.Trim();
                string systemType = assetHeader.SystemType; //Seems like System type = LOB
                if (systemType != null)
                    systemType = systemType.Trim();
                string systemModel = assetHeader.SystemModel;
                if (systemModel != null)
                    systemModel = systemModel.Trim();

                // Builds the seven asset columns shared by every row: the service tag bare, the
                // next five in double quotes, and the ship date as yyyy-MM-dd HH:mm:ss. A quoted
                // value containing a comma reads back as one field in
                // CsvAssetData.ExtractAssetData.
                string assetInfo = serviceTag + ",\"" + systemID + "\",\"" + buid + "\",\"" + region + "\",\"" + systemType + "\",\"" + systemModel + "\"," +
                        assetHeader.SystemShipDate.ToString("yyyy-MM-dd HH:mm:ss");

                //Write the comman info
                string csvData = "";

                // A null or empty array takes the else branch, which writes one row with seven
                // empty entitlement columns. Null entries inside a non-empty array are skipped, so
                // an array holding only nulls writes nothing for the asset.
                if (entitlements != null && entitlements.Length >= 1)
                {
                    if (entitlements.Length >= 1)
                    {
                        foreach (com.torritix.xserv.EntitlementData ed in entitlements)
                        {
                            //Access the elements.
                            if (ed != null)
                            {
                                string serviceLevelCode = ed.ServiceLevelCode;
                                if (serviceLevelCode != null)
                                    serviceLevelCode = serviceLevelCode.Trim();
                                string serviceLevelDesc = ed.ServiceLevelDescription;
                                if (serviceLevelDesc != null)
                                    serviceLevelDesc = serviceLevelDesc.Trim();
                                string provider = ed.Provider;
                                if (provider != null)
                                    provider = provider.Trim();

                                // Appends the entitlement's seven columns: three quoted strings,
                                // start and end dates, days left and the entitlement type, for
                                // fourteen columns in all.
                                string entInfo = assetInfo + ",\"" + serviceLevelCode + "\",\"" + serviceLevelDesc + "\",\"" + provider + "\"," +
                                    ed.StartDate.ToString("yyyy-MM-dd HH:mm:ss") + "," + ed.EndDate.ToString("yyyy-MM-dd HH:mm:ss") + "," +
                                    ed.DaysLeft.ToString() + "," + ed.EntitlementType;

                                // Rows end with a bare newline. An asset with three entitlements
                                // yields three rows, each repeating the asset columns.
                                csvData += entInfo + "\n";


                            }
                        }
                    }
                }
                else
                {
                    //No entitlements found
                    csvData += assetInfo + ",,,,,,,\n";
                }


                //Write data to file
                sw.Write(csvData);

                // Close the stream.
                sw.Flush();
                // The whole asset is written in one call and the file is closed, so nothing stays
                // open between WriteInfo calls.
                sw.Close();

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
            return true;
        }
        #endregion

        #region Private Methods
        private string DefaultFile
        {
            get
            {
                // Warranty_Information_{{DateTime}}.csv
                DateTime currDateTimeObj = DateTime.Now;
                // The name uses month and day only, for example Warranty_Information_03_05.csv, so
                // runs on the same day append to the same file.
                string fileName = "Warranty_Information_" + currDateTimeObj.ToString("MM_dd") + ".csv";
                return fileName;

            }
        }
        #endregion
    }
}
