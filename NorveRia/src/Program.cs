/*
 * Runs a command-line tool that gathers service tags, asks a remote asset web service for each
 * tag's warranty entitlements, and writes the results to the console and to a csv file, an xml
 * file or a database. ParseCommandLine runs first and fills the static fields for the config file
 * and the csv input or output path. Main then loads UserPreferences and picks one command path.
 * For lookups, the tag list comes from a WMI query, a SQL query or a text file. A writer is then
 * initialized, RetrieveWarrantyInformation feeds each asset to it, and the writer is disposed
 * before any interim csv is loaded into the database and deleted. Other commands edit preferences,
 * copy a csv into the database, export tags to csv, or fill connection details into report
 * definition templates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Net;
using System.Xml;
using System.IO;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace NorveRia
{
    /// <summary>
    /// Main Executable.
    /// Handles all command-line options supported.
    /// Available command-line options are:-
    ///     get_info input_file_name config_file=<config_file_name>(optional)
    ///     setup_config config_file=<config_file_name>(optional)
    ///     csv_to_db input_file name(CSV File) config_file=<config_file_name>(optional)
    ///     export_svc_tags input_file_name config_file=<config_file_name>(optional)    
    /// </summary>
    class Program
    {
        /// <summary>
        /// Built in Main from _config_file, which is empty when no config argument was given. Every
        /// later step reads its proxy, credentials, connection string, WMI settings and output
        /// format from this object.
        /// </summary>
        private static UserPreferences _userPreferences = null;
        
        /// <summary>
        /// Tags to look up or export, filled by exactly one of the source branches in Main. A null
        /// or empty list stops the run before any writer is created.
        /// </summary>
        private static List<string> _serviceTagList = null;

        private const string CSV_EXT = ".csv";

        private const string XML_EXT = ".xml";

        /// <summary>
        /// Suffix marking the interim csv used when the output format is neither csv nor xml.
        /// CleanupIntermediateFiles deletes only files ending with it, so csv and xml outputs are
        /// kept.
        /// </summary>
        private const string INTERIM_FILE_EXT = "__TEMP__FILE__ONLY.csv";

        private const string COMMAND_GET_INFO = "get_info";

        /// <summary>
        /// Main compares this value exactly, so internal_sccm_db does not match it and reaches its
        /// own database branch instead of the WMI one.
        /// </summary>
        private const string INPUT_SVC_TAGS_INTERNAL = "internal_sccm";

        private const string INPUT_SVC_TAGS_INTERNAL_DB = "internal_sccm_db";

        /// <summary>
        /// Prefix of the optional config argument. The parser strips it with Replace, so
        /// config_file=c.xml yields c.xml.
        /// </summary>
        private const string GET_INFO_CONFIG = "config_file=";

        private const string COMMAND_COPY_TO_DB = "csv_to_db";

        private const string COMMAND_SETUP_CONFIG = "setup_config";

        private const string COMMAND_EXPORT_SVC_TAGS = "export_svc_tags";
        
        private const string COMMAND_GENERATE_REPORTS = "generate_srs_templates";

        /// <summary>
        /// Output path chosen in Main from the format. CleanupIntermediateFiles reads it, and it
        /// stays empty for commands that never reach writer setup, which makes cleanup a no-op for
        /// them.
        /// </summary>
        private static string _fileToWrite = "";

        /// <summary>
        /// Set only by ParseCommandLine. It is left empty when no config_file= argument is given,
        /// and UserPreferences receives it as is.
        /// </summary>
        private static string _config_file = "";

        /// <summary>
        /// Holds the csv path for csv_to_db and export_svc_tags. For get_info it holds either a csv
        /// path or an internal_sccm value naming the tag source.
        /// </summary>
        private static string _csv_io_file = "";

        /// <summary>
        /// Receives every asset, so results are echoed to the console whatever output format is
        /// chosen.
        /// </summary>
        private static IWarrantyInfoWriter _warrantyInfoConsoleWriter =
                new WarrantyInfoConsoleWriter();

        /// <summary>
        /// Created in Main according to OutputFormat and initialized with _fileToWrite before
        /// RetrieveWarrantyInformation runs. Dispose is called before the interim csv is read back
        /// into the database.
        /// </summary>
        private static IWarrantyInfoWriter _userPreferenceWarrantyInfoWriter = null;

        /// <summary>
        /// Display command-line syntax
        /// </summary>
        private static void DisplayUsage()
        {
            // Printed both for the -? and /? switches and when the argument count is outside one
            // to four.
            Console.WriteLine("Program is used to retrieve Torritix Warranty Information for List of Systems.");
            Console.WriteLine();
            Console.WriteLine("USAGE");
            Console.WriteLine("-----");
            Console.WriteLine();
            Console.WriteLine("NorveRia get_info <csv file>|internal_sccm config_file=<config file> (optional)");
            Console.WriteLine("\t-To get warranty information from specified service tags(WMI) input(csv or internal) using the specified configuration file.");
            Console.WriteLine("\t-If the configuration file is not specified, configuration information will be used from the registry.");
            Console.WriteLine();
            Console.WriteLine("NorveRia get_info <csv file>|internal_sccm_db config_file=<config file> (optional)");
            Console.WriteLine("\t-To get warranty information from specified service tags(Database) input(csv or internal) using the specified configuration file.");
            Console.WriteLine("\t-If the configuration file is not specified, configuration information will be used from the registry.");
            Console.WriteLine();
            Console.WriteLine("NorveRia setup_config config_file=<config file> (optional)");
            Console.WriteLine("\t-To setup/edit a configuration file to be used with this tool.");
            Console.WriteLine("\t-If the configuration file is not specified, configuration information will get set inthe registry.");
            Console.WriteLine();
            Console.WriteLine("NorveRia csv_to_db <csv file> config_file=<config file> (optional)");
            Console.WriteLine("\t-To copy warranty information stored in the csv file to database connection specified in the configuration file.");
            Console.WriteLine("\t-If the configuration file is not specified, database connection information will be used from the registry.");
            Console.WriteLine();
            Console.WriteLine("NorveRia export_svc_tags <csv file> config_file=<config file> (optional)");
            Console.WriteLine("\t-To export service tags that are internally present in the SCCM(via WMI) into a specified csv file.");
            Console.WriteLine("\t-If the configuration file is not specified, configuration information will be used from the registry.");
            Console.WriteLine();
            Console.WriteLine("NorveRia export_svc_tags <csv file> internal_sccm_db config_file=<config file> (optional)");
            Console.WriteLine("\t-To export service tags that are internally present in the SCCM(via Database) into a specified csv file.");
            Console.WriteLine("\t-If the configuration file is not specified, configuration information will be used from the registry.");
            Console.WriteLine();
            Console.WriteLine("NorveRia generate_srs_templates config_file=<config file> (optional)");
            Console.WriteLine("\t-To generate SQL Report report definition files from the report template for Torritix Warranty Data stored in the database.");
            Console.WriteLine("\t-If the configuration file is not specified, configuration information will be used from the registry.");
            Console.WriteLine();
            Console.WriteLine("NOTE : If the files specified in the above commands contains spaces, enclose them in \" \".");
        }

        /// <summary>
        /// Check if this program is already running.
        /// </summary>
        /// <returns>Returns True if this program is already running.</returns>
        private static bool IsApplicationAlreadyRunning()
        {
            // Counts processes sharing this executable's name. The current process is one of them,
            // so more than one means another instance is running.
            string processName = Process.GetCurrentProcess().ProcessName;
            Process[] processes = Process.GetProcessesByName(processName);
            if (processes.Length > 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Main block that handles the program logic
        /// </summary>
        /// <param name="args">Command-line arguments</param>
        static void Main(string[] args)
        {
            // Checked before any logging or parsing, so a second instance exits without writing to
            // the log or creating output files.
            if (Program.IsApplicationAlreadyRunning())
            {
                Console.WriteLine("An instance of this application is already running.");
                Console.WriteLine();
                return;
            }
            //Log command-line arguments
            Logger.log("----------------------------------------------------");     
            Logger.log("WARRANTYINFO LOGGING STARTED AT " + DateTime.Now.ToString());
            Logger.log("----------------------------------------------------");
            // Rebuilds the command line from the process name and the arguments for the log.
            // Original quoting is lost, so a path with spaces appears as separate words.
            string cmdlineFull = Process.GetCurrentProcess().ProcessName;
            for (int i = 0; i < args.Length; i++)
            {
                cmdlineFull = cmdlineFull + " " + args[i];
            }
            Logger.log("Command-line : " + cmdlineFull);
            //Parse command-line
            if (!Program.ParseCommandLine(args))
                return;
            //Load preferences
            _userPreferences = new UserPreferences(_config_file);
            // Loaded before the command dispatch, so every branch below, setup_config included,
            // works with the values already saved.
            _userPreferences.LoadPreferences();
            // ParseCommandLine matches command names case-sensitively and rejects anything else.
            // By this point args[0] is therefore an exact spelling, and these ignore-case
            // comparisons behave like the exact ones further down.
            if (args[0].Equals(COMMAND_SETUP_CONFIG, StringComparison.CurrentCultureIgnoreCase))
            {
                //Setup Preferences
                _userPreferences.SetPreferences();
                return;
            }
            else if(args[0].Equals(COMMAND_GENERATE_REPORTS,StringComparison.CurrentCultureIgnoreCase))
            {
                // Each template name is resolved against the working directory and produces a
                // Report_ prefixed copy. A failure in one template is caught and logged inside the
                // call, so the next template is still processed.
                GenerateReportUsingTemplateAsXml("AllSystems.rdl", _userPreferences.DbConnectionString);
                GenerateReportUsingTemplateAsXml("ActiveSystems.rdl", _userPreferences.DbConnectionString);
                GenerateReportUsingTemplateAsXml("SystemsWithWarranty.rdl", _userPreferences.DbConnectionString);
                return;
            }
            // csv_to_db never builds a tag list: it passes the parsed csv path straight to the
            // data provider and exits on every path through this block.
            if (args[0].Equals(COMMAND_COPY_TO_DB))
            {
                //Copy data from csv_file to database
                if (_userPreferences.DbConnectionString != "")
                {
                    // The timer brackets only the copy, and the elapsed time is logged only when
                    // the provider reports success.
                    DateTime copyStart = DateTime.Now;
                    if (!CsvAssetDataProvider.ExtractCsvDataToDatabase(
                        _csv_io_file,_userPreferences.DbConnectionString))
                    {
                        Logger.log("An internal error occured while copying data from the csv file " +
                            args[1] + " to the database.");
                        return;
                    }
                    DateTime copyEnd = DateTime.Now;
                    Logger.log("Took " + TimeDifferenceAsString(copyStart, copyEnd) +
                        " to copy the data from the csv file " + args[1] + " to the database");
                }
                else
                {
                    Logger.log("ERROR - The Database connection string is not specified. "+
                        "The data cannot be copied to an unspecified database.");
                }
                //Exit
                return;
            }
            else if (args[0].Equals(COMMAND_EXPORT_SVC_TAGS) && args.Length > 2 &&
                args[2].Equals(INPUT_SVC_TAGS_INTERNAL_DB))
            {
                // export_svc_tags with internal_sccm_db as its third argument reads tags from the
                // database. This test must come before the general export branch, which would
                // otherwise send every export through WMI.
                Logger.log("Attempting to retrieve service tags through SQL Query...");
                ConfigMgrDataProvider cmgrDataProvider = new ConfigMgrDataProvider();
                _serviceTagList = cmgrDataProvider.GetServiceTagList(_userPreferences.DbConnectionString);
                if (_serviceTagList != null && _serviceTagList.Count >= 0)
                {
                    Logger.log("Retrieved " + _serviceTagList.Count + " service tag/s", LoggingOption.ShowOnConsole);
                }
            }//Input from SCCM or Export Service Tags from SCCM
            else if ((args[0].Equals(COMMAND_EXPORT_SVC_TAGS) || _csv_io_file.Equals(INPUT_SVC_TAGS_INTERNAL)))
            {
                // Reached by export_svc_tags without the database option and by get_info
                // internal_sccm.
                Logger.log("Attempting to retrieve service tags through WMI Query...");
                ConfigMgrWmiProvider configMgrWmiProvider = new ConfigMgrWmiProvider();
                // An empty namespace in preferences is replaced by the provider's best available
                // one and stored back on the preferences object. If that is also empty, no query
                // runs and the empty-list check below ends the run.
                if (_userPreferences.WmiNamespace == "")
                    _userPreferences.WmiNamespace = configMgrWmiProvider.BestAvailableSccmWmiNamespace;

                if (_userPreferences.WmiNamespace != "")
                {
                    // A non-empty WmiComputer turns the namespace into a remote path, e.g.
                    // computer srv01 and namespace ns give \\srv01\ns. Otherwise the namespace is
                    // queried on the local machine.
                    string serverNS = "";
                    if(_userPreferences.WmiComputer != "")
                        serverNS = "\\\\" + _userPreferences.WmiComputer + "\\";
                    serverNS += _userPreferences.WmiNamespace;

                    _serviceTagList = configMgrWmiProvider.GetServiceTagList(serverNS);
                }
            }
            else if (_csv_io_file.Equals(INPUT_SVC_TAGS_INTERNAL_DB))
            {
                // get_info internal_sccm_db runs the same database query as the export branch,
                // using DbConnectionString.
                Logger.log("Attempting to retrieve service tags through SQL Query...");
                ConfigMgrDataProvider cmgrDataProvider = new ConfigMgrDataProvider();
                _serviceTagList = cmgrDataProvider.GetServiceTagList(_userPreferences.DbConnectionString);
            }//Input from csv file
            else
            {
                //Retrieve service tags from the input file
                StreamReader sr = null;
                try
                {
                    Logger.log("Attempting to retrieve service tags from the " + _csv_io_file + " file...");
                    // Each trimmed line becomes one tag, with no csv field splitting, so a line
                    // like ABC1234,x stays a single tag. Blank lines become empty tags, which
                    // RetrieveWarrantyInformation later skips for being shorter than 7 characters.
                    _serviceTagList = new List<string>();
                    sr = new StreamReader(_csv_io_file);
                    String line = null;
                    // Read lines from the file until the end of the file is reached.
                    while ((line = sr.ReadLine()) != null)
                    {
                        _serviceTagList.Add(line.Trim());
                    }                
                    sr.Close();
                }
                catch (Exception e)
                {
                    // Any open or read failure is logged, the reader is closed if it was opened,
                    // and the run ends before any writer or output file exists.
                    Logger.log("An error occured while processing the input csv file : " + e.Message, LoggingOption.ShowOnConsole);
                    if (sr != null)
                        sr.Close();
                    return;
                }
            }

            // Shared gate for every source: a null list from a failed query or an empty list stops
            // the run here.
            if (_serviceTagList == null || _serviceTagList.Count < 1)
            {
                Logger.log("There are no service tags to process.", LoggingOption.ShowOnConsole);
                return;
            }

            if (args[0].Equals(COMMAND_EXPORT_SVC_TAGS))
            {
                // Export writes the tag list to the csv named on the command line and returns
                // without contacting the web service.
                if (!CsvAssetDataProvider.WriteServiceTagsToCsv(_csv_io_file, _serviceTagList))
                {
                    Logger.log("An internal error occured while writing service tags to a csv file.");
                }
                Logger.log("Service tags exported to file successfully.", LoggingOption.ShowOnConsole);
                return;
            }

            Logger.log(_serviceTagList.Count + " Service Tags to Process.", LoggingOption.ShowOnConsole);
            
            // The format decides both the writer and the file name. Anything other than csv or
            // xml, in any case, is treated as database output through an interim csv.
            string format = _userPreferences.OutputFormat;
            Logger.log("The Warranty information will be retrieved in the " + format);

            // The name carries only the current month and day (MM_dd), so every run on the same
            // calendar day targets the same file name.
            string fileToWriteWithoutExtensions = "Warranty_Information_" + DateTime.Now.ToString(@"MM_dd");
            if (format.Equals("csv", StringComparison.CurrentCultureIgnoreCase))
            {
                _userPreferenceWarrantyInfoWriter = new WarrantyInfoCsvWriter();
                _fileToWrite = fileToWriteWithoutExtensions + CSV_EXT;
            }
            else if (format.Equals("xml", StringComparison.CurrentCultureIgnoreCase))
            {
                _userPreferenceWarrantyInfoWriter = new WarrantyInfoXmlWriter();
                _fileToWrite = fileToWriteWithoutExtensions + XML_EXT;
            }
            else
            {
                // Database output still uses the csv writer. The interim suffix marks the file for
                // loading and deletion after retrieval.
                _userPreferenceWarrantyInfoWriter = new WarrantyInfoCsvWriter();
                _fileToWrite = fileToWriteWithoutExtensions + INTERIM_FILE_EXT;
            }

            // Initialize must succeed before any retrieval. On failure nothing has been fetched
            // yet, so no cleanup is attempted.
            if (!_userPreferenceWarrantyInfoWriter.Initialize(_fileToWrite))
            {
                Logger.log("An internal error encountered while initializing the warranty information writer.");
                return;
            }

            DateTime begin = DateTime.Now;

            // On a false result the writer is disposed and the interim csv, if that was the
            // target, is deleted, so a partial lookup never reaches the database.
            if (!Program.RetrieveWarrantyInformation())
            {
                if (_userPreferenceWarrantyInfoWriter != null)
                    _userPreferenceWarrantyInfoWriter.Dispose();
                CleanupIntermediateFiles();
                return;
            }

            // Disposal happens before the database step because the interim csv is read back by
            // ExtractCsvDataToDatabase and must be finished first. A disposal failure is only
            // logged.
            if (_userPreferenceWarrantyInfoWriter != null &&
                !_userPreferenceWarrantyInfoWriter.Dispose())
            {
                Logger.log("An internal error encountered while disposing the warranty info writer.");
            }

            // Database output: the interim file is loaded using DbConnectionString and then
            // deleted whether or not the load succeeded.
            if (!format.Equals("csv", StringComparison.CurrentCultureIgnoreCase) &&
                !format.Equals("xml", StringComparison.CurrentCultureIgnoreCase))
            {
                DateTime interimExtractStart = DateTime.Now;
                if(!CsvAssetDataProvider.ExtractCsvDataToDatabase(
                    _fileToWrite,_userPreferences.DbConnectionString))
                {
                    Logger.log("An internal error occured while extracting data from " +
                        "interim csv file to write to the database.");
                }
                CleanupIntermediateFiles();
                DateTime interimExtractEnd = DateTime.Now;
                Logger.log("Took " + TimeDifferenceAsString(interimExtractStart, interimExtractEnd) +
                    " to extract the data from the interim file to the database");
            }
            
            // Total time runs from just after writer initialization to here, so it includes the
            // web-service calls and any database load.
            DateTime end = DateTime.Now;

            string message = "Took " + TimeDifferenceAsString(begin, end) + " to process " + _serviceTagList.Count +
                " Service Tags.";

            Logger.log(message, LoggingOption.ShowOnConsole);
        }

        /// <summary>
        /// Line-based variant of report generation. Placeholders written as XML comments are
        /// replaced in the text. Because the tests are chained with else-if, a line holding two
        /// different placeholders gets only the first one, in test order, replaced.
        /// </summary>
        private static void GenerateReportUsingTemplate(string templateFile, string connString)
        {
            DateTime today = DateTime.Now;
            // The report name is Report_, the two-digit current month, an underscore and the
            // template name, e.g. Report_07_AllSystems.rdl in month 07.
            string reportFile = "Report_" + today.ToString(@"MM") + "_" + templateFile;
            try
            {
                string providerName = "";
                string intSec = "";
                // Provider choice is a case-sensitive substring test: only a connection string
                // containing exactly Provider=SQLOLEDB gets OLEDB, and any other gets SQL.
                if (connString.Contains("Provider=SQLOLEDB"))
                {
                    providerName = "OLEDB";
                }
                else
                {
                    providerName = "SQL";
                }
                // Both sides are lowered, so the match ignores case, e.g. integrated security=sspi
                // yields true. Any other value, including Integrated Security=false or a missing
                // setting, yields false.
                if (connString.ToLower().Contains("Integrated Security=SSPI".ToLower()) ||
                    connString.ToLower().Contains("Integrated Security=true".ToLower()))
                {
                    intSec = "true";
                }
                else
                {
                    intSec = "false";
                }

                // An existing report is moved aside to .tmp so it can be restored if generation
                // fails. The backup is deleted only after the new file is written and closed.
                if(File.Exists(reportFile))
                {
                    File.Move(reportFile, reportFile + ".tmp");
                }
                StreamReader tempRead = new StreamReader(templateFile);
                // Every template line is copied to the report, changed or not, so the output keeps
                // the template's line layout.
                StreamWriter repWrite = new StreamWriter(reportFile);
                string inputLine = "";
                while ((inputLine = tempRead.ReadLine()) != null)
                {
                    if (inputLine.Contains("<!--PROVIDER-->"))
                    {
                        inputLine = inputLine.Replace("<!--PROVIDER-->", providerName);
                    }
                    else if (inputLine.Contains("<!--CONNECTION_STRING-->"))
                    {
                        inputLine = inputLine.Replace("<!--CONNECTION_STRING-->", connString);
                    }
                    else if (inputLine.Contains("<!--INTEGRATED_SECURITY-->"))
                    {
                        inputLine = inputLine.Replace("<!--INTEGRATED_SECURITY-->", intSec);
                    }
                    repWrite.WriteLine(inputLine);
                }
                tempRead.Close();
                repWrite.Close();
                Logger.log("The report file was generated for " + templateFile);
                File.Delete(reportFile + ".tmp");
            }
            catch (Exception)
            {
                // Restores the backup if one was made. In this variant the exception itself is not
                // logged.
                if (File.Exists(reportFile + ".tmp"))
                {
                    File.Move(reportFile + ".tmp", reportFile);
                }
            }
        }

        /// <summary>
        /// Uses the same naming and provider and security rules as GenerateReportUsingTemplate, but
        /// edits the template as XML. The first DataProvider, ConnectString and IntegratedSecurity
        /// elements receive the computed values, and the result replaces the report file.
        /// </summary>
        private static void GenerateReportUsingTemplateAsXml(string templateFile, string connString)
        {
            DateTime today = DateTime.Now;
            string reportFile = "Report_" + today.ToString(@"MM") + "_" + templateFile;

            try
            {
                string providerName = "";
                string intSec = "";
                if (connString.Contains("Provider=SQLOLEDB"))
                {
                    providerName = "OLEDB";
                }
                else
                {
                    providerName = "SQL";
                }
                if (connString.ToLower().Contains("Integrated Security=SSPI".ToLower()) ||
                    connString.ToLower().Contains("Integrated Security=true".ToLower()))
                {
                    intSec = "true";
                }
                else
                {
                    intSec = "false";
                }
                //Back up previously generated report file
                if(File.Exists(reportFile))
                {
                    File.Move(reportFile, reportFile + ".tmp");
                }
                //Copy template file to a new report file
                File.Copy(templateFile, reportFile);
                //Modify xml
                XmlDocument doc = new XmlDocument();
                // External resolution is switched off, so loading the template does not fetch DTDs
                // or entities from outside the file.
                doc.XmlResolver = null;
                // The template itself is parsed, not the copy. The copy only makes sure the report
                // file exists, and the writer below replaces its contents.
                doc.Load(templateFile);
                // Only the first element of each name is changed. If any of the three is missing,
                // Item(0) returns null, the assignment throws, and the catch restores the previous
                // report if there was one.
                XmlNode providerNode = doc.GetElementsByTagName("DataProvider").Item(0);
                XmlNode connStringNode = doc.GetElementsByTagName("ConnectString").Item(0);
                XmlNode isNode = doc.GetElementsByTagName("IntegratedSecurity").Item(0);
                providerNode.InnerText = providerName;
                connStringNode.InnerText = connString;
                isNode.InnerText = intSec;
                doc.PreserveWhitespace = true;
                // The text writer overwrites the copied template with the edited document, encoded
                // as UTF-8.
                using (XmlTextWriter printer = new XmlTextWriter(reportFile,
                    System.Text.Encoding.UTF8))
                {
                    doc.WriteTo(printer);
                    printer.Close();
                }

                Logger.log("The report file " + reportFile + " was generated for " + templateFile);
                File.Delete(reportFile + ".tmp");
            }
            catch (Exception e)
            {
                // The error is logged, and when a backup exists the new report is removed and the
                // backup moved back, so a previously generated report survives a bad template.
                Logger.log(e.Message);
                if (File.Exists(reportFile + ".tmp"))
                {
                    if (File.Exists(reportFile))
                        File.Delete(reportFile);
                    File.Move(reportFile + ".tmp", reportFile);
                }
            }
        }

        /// <summary>
        /// Process command-line
        /// </summary>
        /// <param name="args">command-line arguments</param>
        /// <returns>true if parsing succeeded</returns>
        private static bool ParseCommandLine(string[] args)
        {
            try
            {
                // One to four arguments are accepted. The longest form is export_svc_tags file
                // internal_sccm_db config_file=....
                if (args.Length < 1 || args.Length > 4)
                {
                    DisplayUsage();
                    Logger.log("Invalid command-line arguments." +
                        "Use NorveRia.exe -? for help on the command-line arguments.");
                    return false;
                }
                // Commands and switches are matched case-sensitively. Any exception in this
                // method, for example a missing file argument after csv_to_db, is caught below and
                // returned as a logged false.
                if (args[0].Equals("/?") || args[0].Equals("-?"))
                {
                    DisplayUsage();
                    return false;
                }
                // These two commands take only an optional config argument in second position.
                // With three or four arguments, the extras are ignored without any message.
                if (args[0].Equals(COMMAND_SETUP_CONFIG) ||
                    args[0].Equals(COMMAND_GENERATE_REPORTS))
                {
                    if (args.Length == 2)
                    {
                        if (args[1].StartsWith(GET_INFO_CONFIG))
                        {
                            _config_file = args[1].Replace(GET_INFO_CONFIG, "");
                        }
                        else
                        {
                            Logger.log(args[1] + " is an invalid config file parameter. " +
                                "Registry configuration will be used.");
                        }
                    }
                }
                else if (args[0].Equals(COMMAND_COPY_TO_DB))
                {
                    _csv_io_file = args[1];
                    // ToLower combined with an ignore-case comparison accepts data.CSV as well as
                    // data.csv.
                    if (!_csv_io_file.ToLower().EndsWith(CSV_EXT,
                        StringComparison.CurrentCultureIgnoreCase))
                    {
                        Logger.log("ERROR - The file " + _csv_io_file + " does not have a .csv extension.",
                            LoggingOption.ShowOnConsole);
                        return false;
                    }
                    if (args.Length == 3)
                    {
                        if (args[2].StartsWith(GET_INFO_CONFIG))
                        {
                            _config_file = args[2].Replace(GET_INFO_CONFIG, "");
                        }
                        else
                        {
                            Logger.log(args[2] + " is an invalid config file parameter. " +
                                "Registry configuration will be used.");
                        }
                    }
                }
                else if (args[0].Equals(COMMAND_EXPORT_SVC_TAGS))
                {
                    _csv_io_file = args[1];
                    if (!_csv_io_file.ToLower().EndsWith(CSV_EXT,
                        StringComparison.CurrentCultureIgnoreCase))
                    {
                        Logger.log("ERROR - The file " + _csv_io_file + " does not have a .csv extension.",
                            LoggingOption.ShowOnConsole);
                        return false;
                    }
                    // With internal_sccm_db the config argument must be fourth. Anything else
                    // there, or no fourth argument at all, logs the invalid-config notice and
                    // leaves _config_file empty.
                    if (args.Length >= 3 && args[2].Equals(INPUT_SVC_TAGS_INTERNAL_DB))
                    {
                        if (args.Length > 3 && args[3].StartsWith(GET_INFO_CONFIG))
                        {
                            _config_file = args[3].Replace(GET_INFO_CONFIG, "");
                        }
                        else
                        {
                            Logger.log("Invalid config file parameter. Registry configuration will be used.");
                        }                        
                    }
                    else if (args.Length == 3)
                    {
                        if (args[2].StartsWith(GET_INFO_CONFIG))
                        {
                            _config_file = args[2].Replace(GET_INFO_CONFIG, "");
                        }
                        else
                        {
                            Logger.log(args[2] + " is an invalid config file parameter. " +
                                "Registry configuration will be used.");
                        }
                    }
                }
                else if (args[0].Equals(COMMAND_GET_INFO))
                {
                    _csv_io_file = args[1];
                    // get_info accepts a .csv path or any value starting with internal_sccm, in
                    // any case, which covers both internal_sccm and internal_sccm_db.
                    if (!_csv_io_file.ToLower().EndsWith(CSV_EXT,
                        StringComparison.CurrentCultureIgnoreCase) &&
                        !_csv_io_file.ToLower().StartsWith(INPUT_SVC_TAGS_INTERNAL.ToLower(),
                        StringComparison.CurrentCultureIgnoreCase))
                    {
                        Logger.log("ERROR - " + _csv_io_file + " is not a valid input parmeter for get_info",
                            LoggingOption.ShowOnConsole);
                        return false;
                    }
                    if (args.Length == 3)
                    {
                        if (args[2].StartsWith(GET_INFO_CONFIG))
                        {
                            _config_file = args[2].Replace(GET_INFO_CONFIG, "");
                        }
                        else
                        {
                            Logger.log(args[2] + " is an invalid config file parameter. " +
                                "Registry configuration will be used.");
                        }
                    }
                }
                else
                {
                    Logger.log("ERROR - The command " + args[0] + " is not valid.", LoggingOption.ShowOnConsole);
                    return false;
                }
            }
            catch (Exception e)
            {
                Logger.log("ERROR - An unexpected exception occured while parsing the command-line" +
                    " : " + e.Message, LoggingOption.ShowOnConsole);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Retrieve warranty information per service tags.
        /// </summary>
        /// <returns>true if succeeded</returns>
        private static bool RetrieveWarrantyInformation()
        {
            com.torritix.xserv.AssetService service = null;
            string msgStr;
            // A failure while creating the service or setting its proxy and credentials aborts
            // before any tag is sent.
            try
            {
                service =
               new NorveRia.com.torritix.xserv.AssetService();
                // An empty ProxyServer uses the system default proxy. Otherwise the given address
                // is used, with local addresses bypassing the proxy.
                if (_userPreferences.ProxyServer == "")
                    service.Proxy = WebRequest.DefaultWebProxy;
                else
                    service.Proxy = new WebProxy(_userPreferences.ProxyServer, true);

                
                service.Credentials = _userPreferences.UserCredentials;
            }
            catch (Exception e)
            {
                msgStr = "A Web Service Initialization error occured : " + e.Message +
                    " The application will now exit. Retry later.";
                Console.WriteLine(msgStr);
                Logger.log(msgStr);
                return false;
            }


            // One request GUID is generated per run and sent with every tag's call.
            Guid requestGuid = Guid.NewGuid();
            foreach (string st in _serviceTagList)
            {
                // Tags shorter than 7 characters, including empty strings from blank input lines,
                // are skipped without a service call.
                if (st.Length < 7)
                {
                    Logger.log("The service tag " + st + " will not be processed since it has less than 7 characters");
                    continue;
                }
                com.torritix.xserv.Asset[] assets = null;

                // Each tag gets up to three attempts, waiting 2 seconds after each WebException,
                // and a successful call breaks out at once. Only 407 Proxy Authentication Required
                // responses count toward proxyErrors.
                int proxyErrors = 0;
                for (int retry = 1; retry <= 3; retry++)
                {
                    try
                    {
                        assets = service.GetAssetInformation(
                            requestGuid,
                            "DCIP",
                            st);
                        break;
                    }
                    catch (System.Net.WebException we)
                    {
                        if (we.Status == System.Net.WebExceptionStatus.ProtocolError)
                        {
                            HttpWebResponse response = (HttpWebResponse)we.Response;
                            if (response.StatusCode == System.Net.HttpStatusCode.ProxyAuthenticationRequired)
                            {
                                proxyErrors++;
                            }
                        }
                        System.Threading.Thread.Sleep(2000);
                    }
                    // Checked after each attempt, but it reaches 3 only when all three attempts
                    // got 407. That ends the whole run, not just this tag, and removes the interim
                    // csv.
                    if (proxyErrors == 3)
                    {
                        msgStr = "Incorrect Proxy Authentication: Re-try using a config file having the proxy information." +
                            " This config file can be created using through setup_config command-line option.";
                        Console.WriteLine(msgStr);
                        Logger.log(msgStr);
                        CleanupIntermediateFiles();
                        return false;
                    }
                }

                // assets stays null when all three attempts failed, which gives the Skipped
                // message. An empty array means the service answered but returned no data for the
                // tag.
                if (assets != null)
                {
                    if (assets.Length == 0)
                    {
                        Logger.log("No Warranty Information retrieved for : " + st, LoggingOption.ShowOnConsole);
                        continue;
                    }

                    foreach (com.torritix.xserv.Asset asset in assets)
                    {
                        com.torritix.xserv.EntitlementData[] entitlements =
                            asset.Entitlements;
                        com.torritix.xserv.AssetHeaderData header =
                            asset.AssetHeaderData;
                        // Console output always happens first. A failure in the preference writer
                        // is logged for that asset and does not stop the loop.
                        _warrantyInfoConsoleWriter.WriteInfo(header, entitlements);
                        if (_userPreferenceWarrantyInfoWriter != null &&
                            !_userPreferenceWarrantyInfoWriter.WriteInfo(
                            header, entitlements))
                        {
                            Logger.log("An error encountered while writing info for " +
                                header.ServiceTag.Trim() + " : " + header.SystemID.Trim());
                        }
                        // Duplicate assets only trigger a console notice and are not written by
                        // either writer.
                        if (asset.DupilcateAssets != null)
                        {
                            Console.WriteLine("Duplicate Asset information exists for this asset.");
                        }
                    }
                }
                else
                {
                    Logger.log("============ Skipped Warranty Info for ==== " + st, LoggingOption.ShowOnConsole);
                }
            }
            // True is returned even when some tags were skipped or failed to write. False comes
            // only from service setup errors and three proxy authentication failures for one tag.
            return true;
        } // RetrieveWarrantyInformation

        /// <summary>
        /// Helper method to cleanup intermediate output csv file.
        /// </summary>
        private static void CleanupIntermediateFiles()
        {
            // Only a file named with the interim suffix is deleted, so calling this after csv or
            // xml output, or before _fileToWrite is set, does nothing.
            if(_fileToWrite.EndsWith(INTERIM_FILE_EXT) && File.Exists(_fileToWrite))
            {
                try
                {
                    File.Delete(_fileToWrite);
                }
                catch (Exception e)
                {
                    string msg = "";
                    msg = "The interim csv file " + _fileToWrite + " cannot be deleted : "
                        + e.Message;
                    Console.WriteLine(msg);
                    Logger.log(msg);
                }
            }
        }

        /// <summary>
        /// Helper method to calculate time difference between Date Times
        /// </summary>
        /// <param name="begin">begin date time</param>
        /// <param name="end">end date time</param>
        /// <returns>difference in time as string</returns>
        private static string TimeDifferenceAsString(DateTime begin, DateTime end)
        {
            // The text is built from non-zero parts only, and milliseconds appear only when the
            // seconds part is zero. For example, 1 minute 250 ms gives 1 Minutes 250 Milliseconds,
            // 2.5 s gives 2 Seconds, and exactly one hour gives 1 Hours 0 Milliseconds.
            TimeSpan difference = end.Subtract(begin);
            string diffAsString = "";
            if (difference.Days != 0)
            {
                diffAsString += difference.Days + " Days ";
            }
            if (difference.Hours != 0)
            {
                diffAsString += difference.Hours + " Hours ";
            }
            if (difference.Minutes != 0)
            {
                diffAsString += difference.Minutes + " Minutes ";
            }
            if (difference.Seconds != 0)
            {
                diffAsString += difference.Seconds + " Seconds";
            }
            else
            {
                diffAsString += difference.Milliseconds + " Milliseconds";
            }
            return diffAsString;
        }
    }
}
