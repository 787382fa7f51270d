/*
 * Moves asset data through CSV files. WriteServiceTagsToCsv appends one service tag per line.
 * ExtractCsvDataToDatabase reads a CSV that begins with a header, parses each later row into a
 * CsvAssetData and hands the whole list to ConfigMgrDataProvider.WriteWarrantyData. CsvAssetData
 * holds the fourteen columns in FIELD_INDEX order and splits a row on commas, rejoining
 * double-quoted fields that contain commas. Both public methods report failure by printing or
 * logging the message and returning false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data.SqlClient;

namespace NorveRia
{
    public class CsvAssetDataProvider
    {        
        /// <summary>
        /// This method writes list of systems tags to a CSV file.
        /// </summary>
        /// <param name="csvFile">Path of the CSV file to which the data is to be written</param>
        /// <returns></returns>
        public static bool WriteServiceTagsToCsv(string csvFile,List<string> serviceTagList)
        {                       
            try
            {                
                
                // A missing file is first created empty with no header row, while
                // ExtractCsvDataToDatabase always discards the first line as a header.
                if (!File.Exists(csvFile))
                {
                    Logger.log("The file " + csvFile + " does not exist.", LoggingOption.ShowOnConsole);
                    Logger.log("Creating the file.", LoggingOption.ShowOnConsole);
                    FileStream fileStream;
                    try
                    {
                        fileStream = File.Create(csvFile);
                        fileStream.Close();
                    }
                    catch(Exception e)
                    {
                        Logger.log("Error creating the file. Please create the file and try again. " +
                                "Exception found " + e.Message, LoggingOption.ShowOnConsole);
                        // Stops before any tag is written if the file cannot be created.
                        return false;
                    }
                    
                }            
                StreamWriter sw = null;                
                
                // Appends, so tags from earlier runs stay in the file, and an empty list leaves
                // the file unchanged.
                sw = File.AppendText(csvFile);
                
                try
                {
                    foreach (string serviceTag in serviceTagList)
                    {
                        
                        sw.WriteLine(serviceTag);
                    }

                    sw.Flush();
                }
                finally
                {
                    // Closing in finally releases the file even if a write throws, and the outer
                    // catch then turns that exception into false.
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

        public static bool ExtractCsvDataToDatabase(string csvFile,string connectionString)
        {
            if (!File.Exists(csvFile))
            {
                Logger.log("The file " + csvFile + " does not exist for extracting the data.");
                return false;
            }
            StreamReader sr = null;
            
            try
            {

                sr = new StreamReader(csvFile);
                // The first line is read and thrown away as the header. On an empty file it is
                // null, the loop below adds nothing, and an empty list is passed on.
                string fileLine = sr.ReadLine();// Skip the headers
                

                /*
                Service Tag	System ID	Build	Region	LOB	System Model	Ship Date	Service Level Code	Service Level Description	Provider	Start date	End Date	Days Left	Entitlement Type
                */                
                
                List<CsvAssetData> assetDataList = new List<CsvAssetData>();
                CsvAssetData assetData;

                while ((fileLine = sr.ReadLine()) != null)
                {
                    //Extract Entitlement Data
                    assetData = new CsvAssetData();
                    // Every line becomes one record whatever it contains. A blank line splits into
                    // a single empty piece, which gives a record whose fields are all empty
                    // strings.
                    assetData.ExtractAssetData(fileLine);
                    assetDataList.Add(assetData);
                }

                sr.Close();
                //Write in Database
                ConfigMgrDataProvider configMgrDataProvider = new ConfigMgrDataProvider();
                // The method's result is whatever WriteWarrantyData reports for the whole list.
                return configMgrDataProvider.WriteWarrantyData(connectionString, assetDataList);


            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }            
            finally
            {
                // On success the reader was already closed above; closing it here covers the
                // exception path.
                if (sr != null)
                    sr.Close();
            }
        }
    }

    /// <summary>
    /// One parsed CSV row, where assetDataField[(int)FIELD_INDEX.X] holds the text of column X.
    /// </summary>
    public class CsvAssetData
    {

        /// <summary>
        /// Column positions in the order WarrantyInfoCsvWriter writes them; its fourteen members
        /// match NumFields.
        /// </summary>
        public enum FIELD_INDEX
        {
            /*
            Service Tag,System ID,Build,Region,LOB,System Model,Ship Date,Service Level Code,Service Level Description,Provider,Start date,End Date,Days Left,Entitlement Type
             * */
            SERVICETAG,
            SYSTEMID,
            BUILD,
            REGION,
            LOB,
            SYSTEMMODEL,
            SHIPDATE,
            SERVICELEVELCODE,
            SERVICELEVELDESC,
            PROVIDER,
            STARTDATE,
            ENDDATE,
            DAYSLEFT,
            ENTITLEMENTTYPE
        };

        private const int NumFields = 14;

        /// <summary>
        /// The constructor fills every slot with an empty string, so columns missing from a short
        /// row read as empty rather than null.
        /// </summary>
        public string[] assetDataField = new string[NumFields];

        public CsvAssetData()
        {
            for (int i = 0; i < NumFields; i++)
                assetDataField[i] = "";
        }

        public void ExtractAssetData(string csvLine)
        {
            // Extract situations like "Pro ""Recovery, Restore and Backup""" this is single field but split by ',' 

            //Sample data 
            //21680,21680,A08,USA,LATITUDE,XYZ,2007-12-03 00:00:00,90
            //21676,21676,A08,NORTH AMERICA,LATITUDE ON,AMERICA,2006-10-20 00:00:00,65"
            

            string[] tempStrArray = csvLine.Split(',');
            

		    int i, j;
		    // j walks the comma-split pieces and i walks the output fields. A quoted field may use
		    // up several pieces, and pieces beyond the fourteenth field are ignored.
		    for (i=0, j=0; j<tempStrArray.Length && i < NumFields; j++)
		    {
			    // A piece that both starts and ends with a quote is a whole quoted field. Removing
			    // one character from each end turns "USA" into USA and "" into an empty string.
			    if( tempStrArray[j].StartsWith("\"") && tempStrArray[j].EndsWith("\""))
			    {
				    tempStrArray[j] = tempStrArray[j].Remove(0,1 );
				    tempStrArray[j] = tempStrArray[j].Remove(tempStrArray[j].Length-1);					
				    assetDataField[i++] = tempStrArray[j];
			    }
			    else if( tempStrArray[j].StartsWith("\""))
			    {
				    //Remove the opening double quote.
				    string restoreData = tempStrArray[j].Remove(0,1);
				
				    // Find end quote
				    while( !tempStrArray[j+1].EndsWith("\"") )
				    {
					    restoreData += "," + tempStrArray[j+1];
					    ++j;
				    }						

                    // The closing piece loses its trailing quote before it is appended, and j is
                    // advanced past it so the outer loop resumes after the field.
                    restoreData += "," + tempStrArray[j + 1].Remove(tempStrArray[j + 1].Length -1);
				    ++j;
				    assetDataField[i++] = restoreData;
			    }
			    else
			    {
				    // Unquoted pieces are stored exactly as split, including any surrounding
				    // spaces.
				    assetDataField[i++] = tempStrArray[j];
			    }
		    }

        }        
    }
}
