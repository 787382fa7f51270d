/*
 * Writes warranty records as XML elements under a single WarrantyInfo root, in a file that can be
 * extended across runs. Calls go in the order Initialize, then any number of WriteInfo calls, then
 * Dispose. Initialize writes the opening root tag for a new file or strips the closing tag from an
 * existing one, WriteInfo appends one Asset element per call, and Dispose appends the closing root
 * tag. Without Dispose the root stays unclosed, and a later Initialize finds no closing tag to
 * remove and keeps appending. Each method catches exceptions, prints the message and returns
 * false.
 */
using System;
using System.IO;
using System.Security;


namespace NorveRia
{
    internal class WarrantyInfoXmlWriter : IWarrantyInfoWriter
    {
        /// <summary>
        /// Attribute text inserted verbatim into the AssetHeaderData and Entitlements start tags,
        /// giving those elements and their children a default XML namespace.
        /// </summary>
        private const string WEB_SERVICE_NAMESPACE = "xmlns=\"http://services.example/JigsawWebServices/\"";
        private string _filePath = "";

        #region Constructor
        
        #endregion

        #region Interface Methods
        public bool Initialize(string fileName)
        {
            
            try
            {
                // An empty name selects DefaultFile, a relative name resolved against the current
                // directory.
                _filePath = (fileName == "")? DefaultFile : fileName;

                //Create the file if it doesn't exist. otherwise append to it.
                StreamWriter sw = null;


                // A new file receives only the opening root tag, so that WriteInfo can append
                // elements after it.
                if (!File.Exists(_filePath))
                {
                    // Open the file or create it if it doesn't previously exist.
                    sw = File.AppendText(_filePath);

                    //  For now directly copy the xml data:
                    sw.WriteLine("<WarrantyInfo>");

                    sw.Flush();
                    sw.Close();
                }
                else
                {
                    // Drop the closing root tag an earlier Dispose wrote; Dispose writes it again.
                    string xmlData = File.ReadAllText(_filePath);
                    // Only the last closing root tag is found, using ordinal comparison. The file
                    // is rewritten with everything before that tag, so the tag, its trailing
                    // newline and anything after it are dropped. If there is no such tag, the file
                    // is left untouched.
                    int rootEnd = xmlData.LastIndexOf("</WarrantyInfo>", StringComparison.Ordinal);
                    if (rootEnd >= 0)
                        File.WriteAllText(_filePath, xmlData.Substring(0, rootEnd));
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

        public bool Dispose()
        {
            try
            {
                // If the file is gone, nothing is written and Dispose still returns true.
                if (File.Exists(_filePath))
                {
                    // Each call appends one closing tag, so it pairs with exactly one Initialize
                    // on the file.
                    StreamWriter sw = File.AppendText(_filePath);

                    //  For now directly copy the xml data:
                    sw.WriteLine("</WarrantyInfo>");
                    // Close the stream.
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
                
        //The Document:
        //<WarrantyInfo>
        //  <Asset>
        //    <AssetHeaderData>
        //      <SystemID>{{0}}</SystemID>
        //      <ServiceTag>{{1}}</ServiceTag>
        //      <Buid>{{2}}</Buid>
        //      <Region>{{3}}</Region>
        //      <LOB>{{4}}</LOB>
        //      <SystemModel>{{5}}</SystemModel>
        //      <SystemShipDate>{{6}}</SystemShipDate>
        //      <Entitlements>
        //          <EntitlementData>
        //               <ServiceLevelCode>{{0}}</ServiceLevelCode>
        //               <ServiceLevelDescription>{{1}}</ServiceLevelDescription>
        //               <Provider>{{2}}</Provider>
        //               <StartDate>{{3}}</StartDate>
        //               <EndDate>{{4}}</EndDate>
        //               <DaysLeft>{{5}}</DaysLeft>
        //               <EntitlementType>{{6}}</EntitlementType>
        //          </EntitlementData>
        //      </Entitlements>            
        //    </AssetHeaderData> 
        //  </Asset>
        //</WarrantyInfo>

        public bool WriteInfo(com.torritix.xserv.AssetHeaderData assetHeader, com.torritix.xserv.EntitlementData[] entitlements)
        {
            try
            {              
                // A file removed after Initialize is recreated with its opening root tag before
                // the asset is added.
                if (!File.Exists(_filePath))
                   if (!Initialize(_filePath))
                       return false;

                // Open the file or create it if it doesn't previously exist.
                StreamWriter sw = File.AppendText(_filePath);

                // The Asset element is built in memory and written with a single call, so an
                // exception while building it adds nothing to the file.
                StringWriter xmlContents = new StringWriter();                

                //Process the Data
                string serviceTag = assetHeader.ServiceTag;
                // Header strings are trimmed when present, in the same way as in the CSV writer.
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

              

                xmlContents.WriteLine("<Asset>");

                // Elements follow the layout shown above, with SystemID written before ServiceTag.
                xmlContents.WriteLine("<AssetHeaderData " + WEB_SERVICE_NAMESPACE + ">");

                //Write the comman info

                
                xmlContents.WriteLine("<SystemID>" + SecurityElement.Escape(systemID) + "</SystemID>");
                // String values pass through SecurityElement.Escape, so characters such as < and &
                // in the data become entity references and do not break the markup.
                xmlContents.WriteLine("<ServiceTag>" + SecurityElement.Escape(serviceTag) + "</ServiceTag>");
                xmlContents.WriteLine("<Buid>" + SecurityElement.Escape(buid) + "</Buid>");
                xmlContents.WriteLine("<Region>" + SecurityElement.Escape(region) + "</Region>");
                xmlContents.WriteLine("<LOB>" + SecurityElement.Escape(systemType) + "</LOB>");
                xmlContents.WriteLine("<SystemModel>" + SecurityElement.Escape(systemModel) + "</SystemModel>");
                // Dates use the same yyyy-MM-dd HH:mm:ss format as the CSV output.
                xmlContents.WriteLine("<SystemShipDate>" + assetHeader.SystemShipDate.ToString("yyyy-MM-dd HH:mm:ss") + "</SystemShipDate>");

                // Process entitlement
                xmlContents.WriteLine("<Entitlements " + WEB_SERVICE_NAMESPACE + ">");

                // A null or empty array, or one holding only nulls, still produces an empty
                // Entitlements element.
                if (entitlements != null && entitlements.Length >= 1)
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

                            xmlContents.WriteLine("<EntitlementData>");
                            xmlContents.WriteLine("<ServiceLevelCode>" + SecurityElement.Escape(serviceLevelCode) + "</ServiceLevelCode>");
                            xmlContents.WriteLine("<ServiceLevelDescription>" + SecurityElement.Escape(serviceLevelDesc) + "</ServiceLevelDescription>");
                            xmlContents.WriteLine("<Provider>" + SecurityElement.Escape(provider) + "</Provider>");
                            xmlContents.WriteLine("<StartDate>" + ed.StartDate.ToString("yyyy-MM-dd HH:mm:ss") + "</StartDate>");
                            xmlContents.WriteLine("<EndDate>" + ed.EndDate.ToString("yyyy-MM-dd HH:mm:ss") + "</EndDate>");
                            // DaysLeft and EntitlementType are written by concatenating their
                            // values directly, without escaping.
                            xmlContents.WriteLine("<DaysLeft>" + ed.DaysLeft + "</DaysLeft>");
                            xmlContents.WriteLine("<EntitlementType>" + ed.EntitlementType + "</EntitlementType>");
                            xmlContents.WriteLine("</EntitlementData>");
                        }
                    }
                }
                
                xmlContents.WriteLine("</Entitlements>");
                xmlContents.WriteLine("</AssetHeaderData>");
                // Each call adds exactly one Asset element; the root's closing tag is left to
                // Dispose.
                xmlContents.WriteLine("</Asset>");

                //Write data to file
                sw.Write(xmlContents.ToString());


                // Close the stream.
                sw.Flush();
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

        private string DefaultFile
        {
            get 
            {
                // Warranty_Information_{{DateTime}}.xml
                DateTime currDateTimeObj = DateTime.Now;
                // The name uses month and day only, so runs on the same day extend the same file
                // through Initialize's removal of the closing tag.
                string fileName = "Warranty_Information_" + currDateTimeObj.ToString("MM_dd") + ".xml";

                return fileName;
                
            }
        }
    }
}
