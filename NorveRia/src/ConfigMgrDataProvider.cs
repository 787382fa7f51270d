/*
 * Reads the vendor's service tags from the systems-management database and writes warranty records
 * back into a warranty table, creating that table on first use. GetServiceTagList joins the
 * computer-system and enclosure views and returns the serial numbers it reads. WriteWarrantyData
 * holds one connection for the whole batch. It first probes the table and creates it if the probe
 * fails. Then, for each CsvAssetData, it runs an UPDATE, and only if that matched no rows does it
 * run an INSERT. Values are placed into SQL text after EscapeSqlValue doubles their single quotes.
 * Failures are logged through Logger rather than thrown, and the boolean result tells the caller
 * whether every record was written.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;



namespace NorveRia
{
    class ConfigMgrDataProvider
    {
        /// <summary>
        /// Used only in the UPDATE and INSERT statements; the probe SELECT and CREATE TABLE spell
        /// the table name literally, so a rename has to touch all four places.
        /// </summary>
        private const string TorritixWarrantyTable = "NorveRiarmation";
        /// <summary>
        /// These column constants build the CREATE TABLE and INSERT column lists, while the UPDATE
        /// SET and WHERE text spell the same names literally, so both must stay in step.
        /// </summary>
        private const string DbColServiceTag = "Service_Tag";
        private const string DbColSystemId = "System_Id";
        private const string DbColBuild = "Build";
        private const string DbColRegion = "Region";
        private const string DbColLOB = "LOB";
        private const string DbColSystemModel = "System_Model";
        private const string DbColShipDate = "Ship_Date";
        private const string DbColServiceLevelCode = "Service_Level_Code";
        private const string DbColServiceLevelDesc = "Service_Level_Description";
        private const string DbColProvider = "Provider";
        private const string DbColStartDate = "Start_Date";
        private const string DbColEndDate = "End_Date";
        private const string DbColDaysLeft = "Days_Left";
        private const string DbColEntitlementType = "Entitlement_Type";

        /// <summary>
        /// Echoes each tag to the console as it is read. On any failure it logs and returns the
        /// tags read so far, which is an empty list if the connection never opened.
        /// </summary>
        public List<string> GetServiceTagList(string connectionString)
        {
            // Joins the two views on ResourceID. It keeps rows whose manufacturer starts with the
            // vendor prefix and only the enclosure row tagged 'System Enclosure 0'.
            string query = "SELECT v_GS_SYSTEM_ENCLOSURE.SerialNumber0\r\n" +
                                          "                              FROM   v_GS_COMPUTER_SYSTEM INNER JOIN\r\n" +
                                                 "                                     v_GS_SYSTEM_ENCLOSURE ON v_GS_COMPUTER_SYSTEM.ResourceID = v_GS_SYSTEM_ENCLOSURE.ResourceID\r\n" +
                                          "                              WHERE  (v_GS_COMPUTER_SYSTEM.Manufacturer0 LIKE 'torritix%') AND (v_GS_SYSTEM_ENCLOSURE.Tag0 = 'System Enclosure 0')";

            List<string> sTagList = new List<string>();
            using (OleDbConnection myConnection =
            new OleDbConnection(connectionString))
            {
                OleDbCommand myCommand = new OleDbCommand(query);
                myCommand.Connection = myConnection;
                try
                {
                    myConnection.Open();
                    OleDbDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        // A database NULL in this column becomes an empty string through
                        // DBNull.ToString.
                        string tag = myReader[0].ToString();

                        Console.WriteLine(tag);
                        
                        sTagList.Add(tag);
                    }
                    myReader.Close();
                    
                        }
                catch (Exception err)
                {
                    // Open and read errors end up here; the using block still disposes the
                    // connection.
                    Logger.log("ERROR - " + err.Message, LoggingOption.ShowOnConsole);
                }
            }
            return sTagList;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' literal, for example
        /// O'Neil becomes O''Neil; null is returned as null.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

         /// <summary>
        /// Write warranty information in the system management database.
        /// </summary>
        public bool WriteWarrantyData(string connectionString, List<CsvAssetData> assetDataList)
        {
            // we are writing a total of assetDataList.Count records to the database.
            int totalRowsAffected = 0;
            // Counts records that affected at least one row, by UPDATE or INSERT, and is compared
            // with the list size for the return value; totalRowsAffected instead sums row counts
            // and can exceed the record count when an UPDATE matches several rows.
            int rowsInserted = 0;
            Logger.log("Number of records to be written : " + assetDataList.Count, LoggingOption.ShowOnConsole);
            using (OleDbConnection myConnection =
                  new OleDbConnection(connectionString))
            {
                OleDbCommand myCommand = new OleDbCommand();
                myCommand.Connection = myConnection;
                
                try
                {
                    // If the connection cannot open, the method returns false before writing
                    // anything.
                    myConnection.Open();
                }
                catch (Exception err)
                {
                    string detailedError = "";
                    detailedError += "ERROR -  " + err.Message;
                    Logger.log(detailedError);
                    return false;
                }
                bool tableNotFound = false;
                try
                {
                    // Any OleDbException from this probe is taken to mean the table does not
                    // exist; the reader is closed at once because only whether the query succeeds
                    // matters.
                    myCommand.CommandText = "SELECT * FROM NorveRiarmation";
                    OleDbDataReader myReader = myCommand.ExecuteReader();
                    myReader.Close();
                }
                catch (OleDbException)
                {
                    tableNotFound = true;
                }
                if (tableNotFound)
                {
                    Logger.log("Creating Database Table for Torritix Warranty Information.");
                    try
                    {
                        // Service_Tag is the only NOT NULL column and holds at most 10 characters;
                        // the three date columns are datetime and Days_Left is int, so those CSV
                        // texts must convert on the server.
                        string tableColumns = DbColServiceTag + " varchar(10) NOT NULL";
                        tableColumns += "," + DbColSystemId + " varchar(50) NULL";
                        tableColumns += "," + DbColBuild + " varchar(50) NULL";
                        tableColumns += "," + DbColRegion + " varchar(50) NULL";
                        tableColumns += "," + DbColLOB + " varchar(50) NULL";
                        tableColumns += "," + DbColSystemModel + " varchar(50) NULL";
                        tableColumns += "," + DbColShipDate + " datetime NULL";
                        tableColumns += "," + DbColServiceLevelCode + " varchar(50) NULL";
                        tableColumns += "," + DbColServiceLevelDesc + " varchar(255) NULL";
                        tableColumns += "," + DbColProvider + " varchar(50) NULL";
                        tableColumns += "," + DbColStartDate + " datetime NULL";
                        tableColumns += "," + DbColEndDate + " datetime NULL";
                        tableColumns += "," + DbColDaysLeft + " int NULL";
                        tableColumns += "," + DbColEntitlementType + " varchar(30) NULL";
                        // ON [PRIMARY] is the SQL Server clause placing the table on the primary
                        // filegroup.
                        string query = "CREATE TABLE NorveRiarmation( " + tableColumns + " ) ON [PRIMARY] ";
                        myCommand.CommandText = query;

                        myCommand.ExecuteNonQuery();
                    }
                    catch (Exception)
                    {
                        // If creation fails, no record is processed and the method returns false.
                        string err = "ERROR - The table to store the NorveRia cannot be created.";
                        Logger.log(err, LoggingOption.ShowOnConsole);
                        return false;
                    }
                }
                foreach (CsvAssetData assetData in assetDataList)
                {
                    // Fields are taken by position: 0 tag, 1 system id, 2 build, 3 region, 4 LOB,
                    // 5 model, 6 ship date, 7 and 8 service level code and description, 9
                    // provider, 10 and 11 start and end dates, 12 days left, 13 entitlement type.
                    string serviceTag = EscapeSqlValue(assetData.assetDataField[0]);
                    string systemId = EscapeSqlValue(assetData.assetDataField[1]);
                    string buid = EscapeSqlValue(assetData.assetDataField[2]);
                    string region = EscapeSqlValue(assetData.assetDataField[3]);
                    string lob = EscapeSqlValue(assetData.assetDataField[4]);
                    string systemModel = EscapeSqlValue(assetData.assetDataField[5]);

                    string shipDate = EscapeSqlValue(assetData.assetDataField[6]);
                    string serviceLevelCode = EscapeSqlValue(assetData.assetDataField[7]);
                    string serviceLevelDesc = EscapeSqlValue(assetData.assetDataField[8]);
                    string provider = EscapeSqlValue(assetData.assetDataField[9]);
                    string startDate = EscapeSqlValue(assetData.assetDataField[10]);
                    string endDate = EscapeSqlValue(assetData.assetDataField[11]);
                    int daysLeft = 0;
                    try
                    {
                        // Non-numeric text falls back to 0 in the catch, and a null field gives 0
                        // directly. Only FormatException is caught, so a value too large for int,
                        // such as "99999999999", throws OverflowException out of the method.
                        daysLeft = Convert.ToInt32(assetData.assetDataField[12]);
                    }
                    catch (FormatException)
                    {
                        daysLeft = 0;
                    }
                    String entitlementType = EscapeSqlValue(assetData.assetDataField[13]);
                    string whereClause = "";
                    // The key is the tag plus each non-empty level code, start date and end date.
                    // For example, tag ABC1234, code ND, start 2010-01-01 and an empty end give
                    // "Service_Tag='ABC1234' AND Service_Level_Code='ND' AND
                    // Start_Date='2010-01-01'". With an empty tag the clause starts with AND, so
                    // the UPDATE throws, is logged, and the record counts as not written.
                    if (serviceTag != "")
                    {
                        whereClause += "Service_Tag='" + serviceTag + "'";
                    }
                    if (serviceLevelCode != "")
                    {
                        whereClause += " AND Service_Level_Code='" + serviceLevelCode + "'";
                    }

                    if (startDate != "")
                    {
                        whereClause += " AND Start_Date='" + startDate + "'";
                    }
                    if (endDate != "")
                    {
                        whereClause += " AND End_Date='" + endDate + "'";
                    }
                    // The SET list rewrites every column, the key columns included. Ship, start
                    // and end dates are added only when non-empty, so an empty date leaves the
                    // stored value as it was.
                    string updateColumns = "Service_Tag='" + serviceTag + "',"
                                            + "System_Id='" + systemId + "',"
                                            + "Build='" + buid + "',"
                                                + "Region='" + region + "'"
                                                + ",LOB='" + lob + "'"
                                                + ",System_Model='" + systemModel + "'";
                    if (shipDate != "")
                    {
                        updateColumns += ",Ship_Date='" + shipDate + "'";
                    }
                    updateColumns += ",Service_Level_Code='" + serviceLevelCode + "'"
                        + ",Service_Level_Description='" + serviceLevelDesc + "'"
                        + ",Provider='" + provider + "'";
                    if (startDate != "")
                    {
                        updateColumns += ",Start_Date='" + startDate + "'";
                    }
                    if (endDate != "")
                    {
                        updateColumns += ",End_Date='" + endDate + "'";
                    }

                    // Days_Left goes in unquoted because it is already an int.
                    updateColumns += ",Days_Left=" + daysLeft + ",Entitlement_Type='" + entitlementType + "'";
                    string query = string.Format("UPDATE {0} SET {1} WHERE {2}",
                                                    TorritixWarrantyTable, updateColumns, whereClause);
                    myCommand.CommandText = query;
                    int rowUpdated = 0;
                    bool err = false;
                    try
                    {
                        // ExecuteNonQuery returns the number of rows the UPDATE matched; 0 means
                        // no stored row has this key.
                        rowUpdated = myCommand.ExecuteNonQuery();
                    }
                    catch (Exception err2)
                    {
                        string err3 = "Following error occured to update the row (" + whereClause + "): " + err2.Message;
                        Logger.log(err3);
                        err = true;
                    }
                    // The INSERT runs only when the UPDATE succeeded and matched nothing; an
                    // UPDATE that threw skips the insert and falls through to the warning below.
                    // Empty dates are left out of the column list, so those columns stay NULL.
                    if (rowUpdated == 0 && err == false)
                    {
                        // there are no rows to be updated: perhaps this guy is being seen to our database 
                        // for the first time
                        string insertColumns = DbColServiceTag + "," + DbColSystemId + "," + DbColBuild + "," +
                            DbColRegion + "," + DbColLOB + "," + DbColSystemModel;
                        string insertValues = "'" + serviceTag + "','" + systemId + "','" + buid + "','" +
                            region + "','" + lob + "','" + systemModel + "'";
                        if (shipDate != "")
                        {
                            insertColumns += "," + DbColShipDate;
                            insertValues += ",'" + shipDate + "'";
                        }
                        insertColumns += "," + DbColServiceLevelCode + "," + DbColServiceLevelDesc + "," + DbColProvider;
                        insertValues += ",'" + serviceLevelCode + "','" + serviceLevelDesc + "','" + provider + "'";
                        if (startDate != "")
                        {
                            insertColumns += "," + DbColStartDate;
                            insertValues += ",'" + startDate + "'";
                        }
                        if (endDate != "")
                        {
                            insertColumns += "," + DbColEndDate;
                            insertValues += ",'" + endDate + "'";
                        }
                        insertColumns += "," + DbColDaysLeft + "," + DbColEntitlementType;
                        insertValues += "," + daysLeft + ",'" + entitlementType + "'";
                        query = string.Format("INSERT INTO {0} ({1}) VALUES ({2}) ",
                            TorritixWarrantyTable, insertColumns, insertValues);

                        myCommand.CommandText = query;
                        try
                        {
                            // If the insert throws, rowUpdated stays 0 and the record is reported
                            // as not written.
                            rowUpdated = myCommand.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            string err2 = "";
                            err2 = "An error occured to insert a record (" + whereClause + "): " + e.Message;
                            Logger.log(err2);
                        }
                    }
                    // A record counts as written when one or more rows changed. More than one row
                    // still counts, but logs a warning first.
                    if (rowUpdated == 0)
                    {
                        Logger.log("WARNING - The values for " + whereClause + " could not be updated/inserted in the database.",
                            LoggingOption.ShowOnConsole);
                    }
                    else
                    {
                        if (rowUpdated > 1)
                        {
                            Logger.log("WARNING - The values for " + whereClause + " were updated/inserted for more than one row.",
                                LoggingOption.ShowOnConsole);
                        }
                        rowsInserted++;
                        totalRowsAffected += rowUpdated;
                    }
                }
            }
            Logger.log("A total of " + totalRowsAffected + " records were updated/inserted in the database.",
                LoggingOption.ShowOnConsole);
            // True only when every record was written; an empty list gives 0 == 0 and returns
            // true.
            return (rowsInserted == assetDataList.Count);
        }
    }
}
