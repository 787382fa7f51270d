/*
 * Writes warranty records into a table of an OLE DB database and reads machine serial numbers from
 * that database. WriteWarrantyData opens the connection and makes sure the table exists. For each
 * CsvAssetData it then tries an UPDATE keyed on the non-empty condition columns, and falls back to
 * an INSERT when no row matched. The statement builders and the parameter filler walk the same
 * parallel arrays in the same index order and skip the same empty fields, so the positional "?"
 * placeholders and the parameters line up. GetServiceTagList opens its own connection to list
 * serial numbers of machines whose manufacturer matches a prefix.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace Torritix.WarrantyInfo
{
    internal class ConfigMgrDataProvider
    {
        /// <summary>
        /// Column names in CSV field order: index i here matches assetDataField[i] and
        /// DbFieldType[i]. Every loop below assumes exactly CsvAssetData.NumFields (14) entries in
        /// all three arrays.
        /// </summary>
        private string[] DbFieldName = {"Service_Tag","System_Id","Build","Region","LOB","System_Model","Ship_Date",
                                "Service_Level_Code","Service_Level_Description","Provider","Start_Date","End_Date",
                                "Days_Left","Entitlement_Type" };
        /// <summary>
        /// Only string and int are acted on when parameters are filled, and Days_Left is the only
        /// int. The date columns are typed string here, so their text is sent as VarChar and must
        /// be convertible by the database into the datetime columns CreateTable declares.
        /// </summary>
        private Type[] DbFieldType = { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string), typeof(string),
                                typeof(string),typeof(string),   typeof(string), typeof(string), typeof(string),
                                typeof(int),  typeof(string)};
        /// <summary>
        /// Indexes into DbFieldName of the columns that pick out a row: 0 Service_Tag, 7
        /// Service_Level_Code, 10 Start_Date and 11 End_Date. Only these, when non-empty, go into
        /// the WHERE clause of the update. A service tag can therefore occupy several rows, one per
        /// distinct combination of these values.
        /// </summary>
        private int[] DbConditionFields = { 0, 7, 10, 11 };
        /// <summary>
        /// Table probed by IsTablePresent, created by CreateTable and written by WriteWarrantyData.
        /// CreateTable names its columns with the DbCol constants below, while the update and
        /// insert statements use DbFieldName, so the two sets of names must stay equal.
        /// </summary>
        private const string TorritixWarrantyTable = "NorveRiarmation";
        private const string DbColServiceTag   = "Service_Tag";
		private const string DbColSystemId     = "System_Id";
		private const string DbColBuild        = "Build";
		private const string DbColRegion     = "Region";      
		private const string DbColLOB        = "LOB";         
        private const string DbColSystemModel  = "System_Model";
		private const string DbColShipDate   = "Ship_Date";
		private const string DbColServiceLevelCode = "Service_Level_Code";
        private const string DbColServiceLevelDesc = "Service_Level_Description";
        private const string DbColProvider = "Provider" ;
        private const string DbColStartDate = "Start_Date";
        private const string DbColEndDate = "End_Date";
        private const string DbColDaysLeft = "Days_Left";
        private const string DbColEntitlementType = "Entitlement_Type";

        /// <summary>
        /// Check if the relevant table is present in the database
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        private bool IsTablePresent(OleDbConnection connection)
        {
            Logger.log("WARRAN-ITP1: Entering");

            bool isTablePresent = true;

            try
            {
                // Any OleDbException from running this query counts as "table absent". Other
                // exception types are not caught and reach the caller. The rows are not needed, so
                // the reader is closed at once and the connection is free for the commands that
                // follow.
                string sqlStatement = "SELECT * FROM " + TorritixWarrantyTable;
                OleDbCommand dbCommand = new OleDbCommand(sqlStatement, connection);
                OleDbDataReader dataReader = dbCommand.ExecuteReader();
                dataReader.Close();
            }
            catch (OleDbException)
            {
                isTablePresent = false;
            }

            Logger.log("WARRAN-ITP2: returning: " + isTablePresent.ToString());
            return isTablePresent;
        }

        /// <summary>
        /// Create the table
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        private bool CreateTable(OleDbConnection connection)
        {
            Logger.log("WARRAN-CTB1: Entering. Creating Database Table for Torritix Warranty Information.");

            try
            {
                string strCreateFields;
                // Column order and types follow DbFieldName and DbFieldType. Service_Tag is the
                // only NOT NULL column, so an insert whose tag field is empty leaves that column
                // out and is rejected by the database.
                strCreateFields = DbColServiceTag + " varchar(10) NOT NULL";
                strCreateFields = strCreateFields + "," + DbColSystemId         + " varchar(50) NULL";                
                strCreateFields = strCreateFields + "," + DbColBuild        + " varchar(50) NULL";                
                strCreateFields = strCreateFields + "," + DbColRegion       + " varchar(50) NULL";                
                strCreateFields = strCreateFields + "," + DbColLOB          + " varchar(50) NULL";                
                strCreateFields = strCreateFields + "," + DbColSystemModel      + " varchar(50) NULL";                
                strCreateFields = strCreateFields + "," + DbColShipDate         + " datetime NULL";                
                strCreateFields = strCreateFields + "," + DbColServiceLevelCode + " varchar(50) NULL";                
                strCreateFields = strCreateFields + "," + DbColServiceLevelDesc + " varchar(255) NULL";                
                strCreateFields = strCreateFields + "," + DbColProvider + " varchar(50) NULL";                
                strCreateFields = strCreateFields + "," + DbColStartDate + " datetime NULL";                
                strCreateFields = strCreateFields + "," + DbColEndDate       + " datetime NULL";                
                strCreateFields = strCreateFields + "," + DbColDaysLeft      + " int NULL";                
                strCreateFields = strCreateFields + "," + DbColEntitlementType   + " varchar(30) NULL";                                
                // ON [PRIMARY] is SQL Server filegroup syntax, so this statement needs a SQL
                // Server back end behind the OLE DB provider.
                string sqlStatement = "CREATE TABLE " + TorritixWarrantyTable + "( " + strCreateFields + " ) ON [PRIMARY] ";
                OleDbCommand dbCommand = new OleDbCommand(sqlStatement, connection);
                dbCommand.ExecuteNonQuery();
                return true;
            }
            catch (Exception)
            {
                string message = "WARRAN-CTB2: ERROR - The table to store the Torritix Warranty Info cannot be created.";
                Logger.log(message,LoggingOption.ShowOnConsole);
                return false;
            }
        }

        /// <summary>
        /// If the table to store the warranty information is not present
        /// in the database, create this table.
        /// </summary>
        /// <param name="connection"></param>
        /// <returns></returns>
        private bool CreateTableIfNeccessary(OleDbConnection connection)
        {
            Logger.log("WARRAN-CTN1: Entering");

         	bool bTableExists = IsTablePresent(connection);		// Check if the Warranty info table already exists
			// Short-circuit: CreateTable runs only when the probe found no table, and the result
			// is true if the table existed or was created.
			return (bTableExists || CreateTable(connection));   // Create the table
        }

        /// <summary>
        /// Builds the INSERT used when the update matched no row. It lists only the non-empty
        /// fields, with one "?" each, in field-index order. PopulateParametersForInsertionAndUpdate
        /// with isUpdate false supplies the values in that same order.
        /// </summary>
        private string CreateDBInsertStmt(CsvAssetData assetData)
        {
            Logger.log("WARRAN-CDS1: Entering");

            string dbColHeaders = null;
            string dbColNames   = null;

            for (int iCol = 0; iCol < CsvAssetData.NumFields; ++iCol)
            {
                string dbColName = DbFieldName[iCol];
                string csvColValue = assetData.assetDataField[iCol];

                // Empty fields are left out of the column list, so those columns get NULL. The
                // parameter filler skips exactly the same fields, which keeps the placeholder
                // count and order equal to the parameters.
                if (csvColValue != "")
                {
                    if (dbColHeaders == null)
                    {
                        dbColHeaders  = dbColName;
                        dbColNames    = "?";
                    }
                    else
                    {
                        dbColHeaders = dbColHeaders + ", " + dbColName;
                        dbColNames  += ", ?";
                    }
                }
            }

            // Example: with only fields 0, 7 and 12 non-empty, this yields INSERT INTO <table>
            // (Service_Tag, Service_Level_Code, Days_Left) VALUES (?, ?, ?).
            string dbInsert  = string.Format("INSERT INTO {0} ({1}) VALUES ({2}) ", TorritixWarrantyTable,  dbColHeaders, dbColNames);
            Logger.log("WARRAN-CDS2: SQL statement created.");

            return dbInsert;
        }

        /// <summary>
        /// True when index appears in DbConditionFields, meaning the field belongs in the update's
        /// WHERE clause.
        /// </summary>
        private bool IsConditionField(int index)
        {
            Logger.log("WARRAN-ICG1: Entering");

            bool isConditionField = (Array.IndexOf(DbConditionFields, index) == -1) ? false : true;

            Logger.log("WARRAN-ICG2: is " + isConditionField.ToString());

            return isConditionField;
        }

        /// <summary>
        /// Builds a readable condition with the values written inline, for example Service_Tag='X1'
        /// AND Service_Level_Code='S'. WriteWarrantyData uses it only to name the record in log and
        /// warning messages; the executed UPDATE uses placeholders from CreateDBUpdateStmt. Returns
        /// null when all four condition fields are empty.
        /// </summary>
        private string CreateDBUpdateCondition(CsvAssetData assetData)
        {
            Logger.log("WARRAN-ICF1: Entering");

            string dbCondition = null;

            for (int iField = 0; iField < CsvAssetData.NumFields; ++iField)
            {
                string dbColName = DbFieldName[iField];
                string csvColValue = assetData.assetDataField[iField];

                if (csvColValue != "")
                {
                    if (IsConditionField(iField))
                    {
                        if (dbCondition == null)
                        {
                            dbCondition = dbColName + "='" + csvColValue + "'";
                        }
                        else
                        {
                            dbCondition +=  " AND " + dbColName + "='" + csvColValue + "'";
                        }
                    }
                }
            }
            Logger.log("WARRAN-ICF2: returning dbCondition: " + dbCondition);

            return dbCondition;
        }

        /// <summary>
        /// SET lists every non-empty field and WHERE lists the non-empty condition fields, so the
        /// condition columns appear twice and are set to the value they are matched on. Example
        /// with fields 0, 7 and 12 non-empty: UPDATE &lt;table&gt; SET Service_Tag=?,
        /// Service_Level_Code=?, Days_Left=? WHERE Service_Tag=? AND Service_Level_Code=?. That is
        /// five placeholders, filled in this order by the parameter filler with isUpdate true.
        /// </summary>
        private string CreateDBUpdateStmt(CsvAssetData assetData)
        {
            Logger.log("WARRAN-CDU1: Entering");

            string dbName = null;
            string dbClause = null;

            for (int iField = 0; iField < CsvAssetData.NumFields; ++iField)
            {
                string dbColName = DbFieldName[iField];
                string csvColValue = assetData.assetDataField[iField];

                if (csvColValue != "")
                {
                    if (dbName == null)
                    {
                        dbName = dbColName + "=?";
                    }
                    else
                    {
                        dbName = dbName + ", " + dbColName + "=?";
                    }

                    if (IsConditionField(iField))
                    {
                        if (dbClause == null)
                        {
                            dbClause = dbColName + "=?";
                        }
                        else
                        {
                            dbClause = dbClause + " AND " + dbColName + "=?";
                        }
                    }
                }
            }

            string sqlStatement = string.Format("UPDATE {0} SET {1} WHERE {2}", TorritixWarrantyTable, dbName, dbClause);
            Logger.log("WARRAN-CDU2: returning dbUpdateStmt: " + sqlStatement);

            return sqlStatement;
        }

        /// <summary>
        /// Fills the parameters in the positional order the statements expect. First it adds one
        /// value per non-empty field in index order, which serves as the INSERT values or the
        /// UPDATE SET list. When isUpdate is true, it then adds one value per non-empty condition
        /// field for the WHERE clause. The "@" names are labels only, since OLE DB binds "?"
        /// placeholders by position.
        /// </summary>
        private void PopulateParametersForInsertionAndUpdate(
                    CsvAssetData                assetData,
                    OleDbParameterCollection    parameters,
                    bool isUpdate = false
                    )
        {
            Logger.log("WARRAN-PPI1: Entering");

            // Populate the sql parameters to be shared between insert and update
            parameters.Clear();
            // The parameters are cleared first because WriteWarrantyData reuses one command for
            // every record and for both the update and the insert attempt. Leftover parameters
            // would shift every position.
            for (int iField = 0; iField < CsvAssetData.NumFields; ++iField)
            {
                string dbColName = DbFieldName[iField];
                string csvColValue = assetData.assetDataField[iField];
                Type   csvFieldType = DbFieldType[iField];

                if (csvColValue != "")
                {
                    if (typeof(string) == csvFieldType)
                    {
                        parameters.Add("@" + dbColName, OleDbType.VarChar).Value = csvColValue;
                    }
                    else if (typeof(Int32) == csvFieldType )
                    {
                        // Convert.ToInt32 throws for text that is not a valid Int32. On the update
                        // path, WriteWarrantyData catches this and skips the record.
                        Int32 intValue = Convert.ToInt32(csvColValue);
                        parameters.Add("@" + dbColName, OleDbType.Integer).Value = intValue;
                    }
                }
            }

            if (isUpdate)
            {
                // A second pass over the same indexes appends the WHERE values. For fields 0, 7
                // and 12 non-empty it adds Service_Tag and Service_Level_Code again, giving five
                // parameters in total.
                for (int iField = 0; iField < CsvAssetData.NumFields; ++iField)
                {
                    string dbColName = DbFieldName[iField];
                    string csvColValue = assetData.assetDataField[iField];
                    Type   csvFieldType = DbFieldType[iField];

                    if (csvColValue != "")
                    {
                        if (IsConditionField(iField))
                        {
                            if (typeof(string) == csvFieldType)
                            {
                                parameters.Add("@" + dbColName, OleDbType.VarChar).Value = csvColValue;
                                Logger.log("WARRAN-PPI2: is adding parameters: " + csvColValue);
                            }
                            else if (typeof(Int32) == csvFieldType )
                            {
                                Int32 intValue = Convert.ToInt32(csvColValue);
                                parameters.Add("@" + dbColName, OleDbType.Integer).Value = intValue;
                                Logger.log("WARRAN-PPI3: is adding parameters: " + intValue.ToString());
                            }
                        }
                    }
                }
            }
        }

        // Accepts a connection string, queries sccm db and returns the list of service tags found.
        public List<string> GetServiceTagList(string connectionString)
        {
            Logger.log("WARRAN-GSL1: Entering");

            // Joins the computer-system and system-enclosure inventory views on ResourceID. It
            // keeps machines whose manufacturer starts with the prefix in the LIKE pattern, and
            // reads only the enclosure tagged "System Enclosure 0".
            const string SELECT_SERVICE_TAG =  @"SELECT v_GS_SYSTEM_ENCLOSURE.SerialNumber0
                              FROM   v_GS_COMPUTER_SYSTEM INNER JOIN
                                     v_GS_SYSTEM_ENCLOSURE ON v_GS_COMPUTER_SYSTEM.ResourceID = v_GS_SYSTEM_ENCLOSURE.ResourceID
                              WHERE  (v_GS_COMPUTER_SYSTEM.Manufacturer0 LIKE 'torritix%') AND (v_GS_SYSTEM_ENCLOSURE.Tag0 = 'System Enclosure 0')";

            List<string> serviceTagList = new List<string>();

            using (OleDbConnection dbConnection = new OleDbConnection(connectionString))
            {
                OleDbCommand dbCommand = new OleDbCommand(SELECT_SERVICE_TAG);
                dbCommand.Connection = dbConnection;
                try
                {
                    // A failure while opening, querying or reading is logged as a connection
                    // problem, and the tags collected so far are returned. The caller sees a short
                    // or empty list rather than an exception.
                    dbConnection.Open();
                    OleDbDataReader dataReader = dbCommand.ExecuteReader();

                    while (dataReader.Read())
                    {
                        // ToString on a DBNull value gives an empty string, which is still added
                        // to the list.
                        string serialNumber = dataReader[0].ToString();
                        Console.WriteLine(serialNumber);
                        serviceTagList.Add(serialNumber);
                    }
                    dataReader.Close();
                }
                catch(Exception Err)
                {
                    string message = "\nUnable to connect to the SCCM Database...\n" +
                                     "Please check whether you have entered the correct Database Connection String.\n" +
                                     "Error Message: " + Err.Message + "\n";
                    Logger.log(message,LoggingOption.ShowOnConsole);
                    return serviceTagList;
                }
            }

            Logger.log("WARRAN-GSL2: returning: " + serviceTagList.ToString());
            return serviceTagList;
        }

        /// <summary>
        /// Returns true only when each record in assetDataList updated or inserted at least one
        /// row. Returns false at once if the connection cannot be opened or the table cannot be
        /// found or created.
        /// </summary>
        public bool WriteWarrantyData(string connectionString, List<CsvAssetData> assetDataList)
        {
            Logger.log("WARRAN-WWD1: Entering");

            bool processOK = false;
            int totalRowsAffected = 0;
            int numRecordsAdded = 0;

            Logger.log("WARRAN-WWD2: Number of records to be written: " + assetDataList.Count, LoggingOption.ShowOnConsole);

            using (OleDbConnection dbConnection = new OleDbConnection(connectionString))
            {
                try
                {
                    // An open failure returns false before the table check, so nothing is created
                    // or written.
                    dbConnection.Open();
                }
                catch (Exception Err)
                {
                    string message = "\nUnable to connect to the SCCM Database...\n" +
                                     "Please check whether you have entered the correct Database Connection String.\n" +
                                     "Error Message: " + Err.Message + "\n";
                    Logger.log(message,LoggingOption.ShowOnConsole);
                    return false;
                }


                // If the table doesn't exist, create it
                processOK = CreateTableIfNeccessary(dbConnection);
                if (!processOK)
                {
                    return processOK;
                }

                // Process each record
                OleDbCommand dbCommand = new OleDbCommand();
                // A single command object serves all records; its text and parameters are replaced
                // for each statement.
                dbCommand.Connection = dbConnection;

                foreach (CsvAssetData assetData in assetDataList)
                {
                    // Create the SQL search condition
                    string dbCondition = CreateDBUpdateCondition(assetData);

                    // Create the dbCommandText for update
                    dbCommand.CommandText = CreateDBUpdateStmt(assetData);

                    // Populate the sql parameters for insertion and update
                    try
                    {
                        // A value that cannot be converted to its column type skips the record.
                        // The record is not counted, which makes the final result false.
                        PopulateParametersForInsertionAndUpdate(assetData, dbCommand.Parameters, true);
                    }
                    catch (Exception Err)
                    {
                        Logger.log("WARRAN-WWD3: WARNING - The values for " + dbCondition + " could not be updated/inserted in the database: " + Err.Message, LoggingOption.ShowOnConsole);
                        continue;
                    }

                    int dbRowAffected = 0;
                    bool isUpdateError = false;
                    try
                    {
                        // ExecuteNonQuery returns the number of rows the UPDATE matched. A result
                        // of 0 means no stored row has this combination of condition values.
                        dbRowAffected = dbCommand.ExecuteNonQuery();
                    }
                    catch (Exception Err)
                    {
                        string message = "Following error occured to update the row (" + dbCondition + "): " + Err.Message;
                        Logger.log(message);
                        isUpdateError = true;
                    }

                    // The insert is attempted only when the update ran without error and matched
                    // nothing. If the update threw, the record is reported as not written and no
                    // insert is tried.
                    if (dbRowAffected == 0 && !isUpdateError)
                    {
                        //Attempt to insert the record
                        dbCommand.CommandText = CreateDBInsertStmt(assetData);

                        // Populate the sql parameters for insertion
                        PopulateParametersForInsertionAndUpdate(assetData, dbCommand.Parameters);
                        // The parameter fill just above is not inside a try, because the same
                        // values were already converted successfully for the update.
                        try
                        {
                            dbRowAffected = dbCommand.ExecuteNonQuery();
                        }
                        catch (Exception Err)
                        {
                            // A failed insert leaves dbRowAffected at 0, so the record falls
                            // through to the warning below.
                            string message = "An error occured to insert a record (" + dbCondition + "): " + Err.Message;
                            Logger.log(message);
                        }
                    }

                    // Example: for three records where the first update touches two rows, the
                    // second is inserted and the third fails, totalRowsAffected ends at 3 and
                    // numRecordsAdded at 2, so the method returns false.
                    if (dbRowAffected == 0)
                    {
                        Logger.log("WARRAN-WWD3: WARNING - The values for " + dbCondition + " could not be updated/inserted in the database.", LoggingOption.ShowOnConsole);
                    }
                    else
                    {
                        if (dbRowAffected > 1)
                        {
                            Logger.log("WARRAN-WWD4: WARNING - The values for " + dbCondition + " were updated/inserted for more than one row.", LoggingOption.ShowOnConsole);
                        }
                        numRecordsAdded++;

                        // Add up the total number of rows affected
                        totalRowsAffected += dbRowAffected;
                    }

                }
            } // Database connection

            Logger.log("WARRAN-WWD5: A total of " + totalRowsAffected + " records were updated/inserted in the database.", LoggingOption.ShowOnConsole);
            // An empty list returns true once the connection and table checks pass, because 0
            // equals 0.
            return (numRecordsAdded == assetDataList.Count);
        }
    }
}
