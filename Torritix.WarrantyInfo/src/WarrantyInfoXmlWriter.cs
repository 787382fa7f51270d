/*
 * Appends warranty results for each asset to an XML file assembled by string concatenation.
 * Initialize creates the file with the opening root tag if it does not exist. Each WriteInfo call
 * appends one Asset element holding the header fields and its entitlements. Dispose appends the
 * closing root tag, so it must run once after the last WriteInfo for the root element to be
 * closed. Every method reports failure by logging, printing the message and returning false.
 */
using System;
using System.IO;
using System.Security;
using System.Xml.Serialization;
using Torritix.WarrantyInfo.com.torritix.xserv;

namespace Torritix.WarrantyInfo
{
    class WarrantyInfoXmlWriter : IWarrantyInfoWriter
    {
        #region IWarrantyInfoWriter Members
        string _filePath = "";

        /// <summary>
        /// This is a complete attribute, not just a URI. It is inserted verbatim into the
        /// AssetHeaderData and Entitlements start tags, giving those elements this default
        /// namespace.
        /// </summary>
        private const string WEB_SERVICE_NAMESPACE = "xmlns=\"http://support.torritix.com/JigsawWebServices/\"";

        public bool Initialize(string fileName)//throws Exception
        {
            Logger.log("WARRAN-INI1: Entering");
            try
            {
                // An empty name selects DefaultFile, which is built from the current month and day
                // in MM_dd form. The chosen path is kept for WriteInfo and Dispose.
                _filePath = fileName == "" ? DefaultFile : fileName;

                StreamWriter file = null;
                // An existing file keeps what it holds, less the closing root tag an earlier Dispose
                // wrote, so new Assets are appended inside the root element.
                if (!File.Exists(_filePath))
                {
                    file = File.AppendText(_filePath);
                    file.WriteLine("<WarrantyInfo>");
                    file.Flush();
                    file.Close();
                }
                else
                {
                    string text = File.ReadAllText(_filePath);
                    int rootEnd = text.LastIndexOf("</WarrantyInfo>", StringComparison.Ordinal);
                    if (rootEnd >= 0)
                        File.WriteAllText(_filePath, text.Substring(0, rootEnd));
                }
            }
            catch (Exception e)
            {
                Logger.log("WARRAN-INI2:Error  " + e.ToString());
                Console.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        public string FileName{
            get{
                return _filePath;
            }
        }

        public bool Dispose()//throws Exception
        {
            Logger.log("WARRAN-DIS1: Entering");
            try
            {
                // The closing tag is written only if the file exists, and each call writes it
                // again.
                if (File.Exists(_filePath))
                {
                    StreamWriter file = File.AppendText(_filePath);
                    file.WriteLine("</WarrantyInfo>");
                    file.Flush();
                    file.Close();

                }
            }
            catch (Exception e)
            {
                Logger.log(" WARRAN-DIS2: Error in " + e.ToString());
                Console.WriteLine(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the asset header and its entitlements as XML to the file.
        /// </summary>
        /// <param name="assetHeader"></param>
        /// <param name="entitlements"></param>
        public bool WriteInfo(AssetHeaderData assetHeader, EntitlementData[] entitlements)//throws Exception
        {
            Logger.log("WARRAN-WIF1: Entering");
            try
            {
                // If WriteInfo runs before Initialize, _filePath is "". File.Exists("") is false,
                // so Initialize("") is called and picks the default file.
                if(!File.Exists(_filePath) ) //create one if it doesnt exist
                {
                    if (!Initialize(_filePath))
                    {
                        return false;
                    }
                }
                
                StreamWriter file = File.AppendText(_filePath);

                //we dont anything returned from XSERV directly being written to output 
                //so we will create it as a string here and then write it..
                StringWriter stringWriter = new StringWriter();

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

                stringWriter.WriteLine("<Asset>");
                stringWriter.WriteLine("<AssetHeaderData " + WEB_SERVICE_NAMESPACE  + ">");
                stringWriter.WriteLine("<SystemID>" + SecurityElement.Escape(systemID) + "</SystemID>");
                stringWriter.WriteLine("<ServiceTag>" + SecurityElement.Escape(serviceTag) + "</ServiceTag>");
                stringWriter.WriteLine("<Buid>" + SecurityElement.Escape(buid) + "</Buid>");
                stringWriter.WriteLine("<Region>" + SecurityElement.Escape(region) + "</Region>");
                // The SystemType value goes into an element named LOB, matching the LOB column in
                // the CSV writer's header.
                stringWriter.WriteLine("<LOB>" + SecurityElement.Escape(systemType) + "</LOB>");
                stringWriter.WriteLine("<SystemModel>" + SecurityElement.Escape(systemModel) + "</SystemModel>");
                // Dates use year-first, 24-hour formatting, with seconds.
                stringWriter.WriteLine("<SystemShipDate>" + assetHeader.SystemShipDate.ToString("yyyy-MM-dd HH:mm:ss") + "</SystemShipDate>");

                stringWriter.WriteLine("<Entitlements " + WEB_SERVICE_NAMESPACE + ">");

                // An asset with no entitlements still gets an empty Entitlements element. Null
                // entries in the array are skipped.
                if (entitlements != null && entitlements.Length >= 1)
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

                        stringWriter.WriteLine("<EntitlementData>");
                        stringWriter.WriteLine("<ServiceLevelCode>" + SecurityElement.Escape(serviceLevelCode) + "</ServiceLevelCode>");
                        stringWriter.WriteLine("<ServiceLevelDescription>" + SecurityElement.Escape(serviceLevelDescription) + "</ServiceLevelDescription>");
                        stringWriter.WriteLine("<Provider>" + SecurityElement.Escape(provider) + "</Provider>");
                        stringWriter.WriteLine("<StartDate>" + entitlement.StartDate.ToString("yyyy-MM-dd HH:mm:ss") + "</StartDate>");
                        stringWriter.WriteLine("<EndDate>" + entitlement.EndDate.ToString("yyyy-MM-dd HH:mm:ss") + "</EndDate>");
                        stringWriter.WriteLine("<DaysLeft>" + entitlement.DaysLeft + "</DaysLeft>");
                        stringWriter.WriteLine("<EntitlementType>" + entitlement.EntitlementType + "</EntitlementType>");
                        stringWriter.WriteLine("</EntitlementData>");
                    }
                }
                
                stringWriter.WriteLine("</Entitlements>");
                stringWriter.WriteLine("</AssetHeaderData>");
                stringWriter.WriteLine("</Asset>");

                file.Write(stringWriter.ToString());

                file.Flush();
                file.Close();
            }
            catch (Exception e)
            {
                Logger.log("WARRAN-WIF2: Error: "+ e.Message);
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
                // This is evaluated on every access, so calls on different days yield different
                // file names.
                DateTime now = System.DateTime.Now;
                return "Warranty_Information_" + now.ToString("MM_dd") + ".xml";
            }
        }
    }
}
