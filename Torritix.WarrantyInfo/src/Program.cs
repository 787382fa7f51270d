/*
 * Runs as a console tool: ParseCommandLine fills csvIOFile and configFile, Main builds
 * UserPreferences from configFile, and one of five commands runs. setup_config edits preferences,
 * generate_srs_templates writes report files, and csv_to_db loads a csv file into the database.
 * export_svc_tags and get_info first collect service tags from WMI, a database query or an input
 * file. Export appends them to a csv file. get_info passes them to GetAssetInfo with a writer
 * chosen by output format. For a format other than csv or xml, it loads the resulting interim csv
 * into the database and deletes it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.ComponentModel;
using System.Management;
using System.IO;
using System.Xml;
using Torritix.WarrantyInfo.com.torritix.xserv;

namespace Torritix.WarrantyInfo {
	internal class Program {
		/// <summary>
		/// Built in Main only after ParseCommandLine succeeds. RetrieveWarrantyInformation reads
		/// proxy and credentials from it, so that method depends on Main having set it first.
		/// </summary>
		static UserPreferences userPreferences = null;

		/// <summary>
		/// Filled by whichever input branch Main takes, then read by the export step and by
		/// RetrieveWarrantyInformation; it stays null when no WMI namespace could be found.
		/// </summary>
		static List<string> serviceTagList = null;

		/// <summary>
		/// Output of get_info: a name built from the month and day of the run plus an extension
		/// chosen by output format. CleanupIntermediateFiles deletes it only when it ends in the
		/// interim suffix.
		/// </summary>
		static string fileToWrite = "";
		/// <summary>
		/// Stays empty unless a config_file= argument was given, and is passed both to
		/// UserPreferences and to GetAssetInfo.
		/// </summary>
		static string configFile = "";
		/// <summary>
		/// The second command-line argument: a csv path for csv_to_db and export_svc_tags, and
		/// either a csv path or the internal_sccm or internal_sccm_db keyword for get_info.
		/// </summary>
		static string csvIOFile = "";
		static IWarrantyInfoWriter warrantyInfoConsoleWriter = new WarrantyInfoConsoleWriter();
		static IWarrantyInfoWriter userPreferenceWarrantyInfoWriter = null;
		const string CSV_EXT = ".csv";
		const string XML_EXT = ".xml";
		/// <summary>
		/// Appended directly after the date stem, so the interim name still ends in .csv.
		/// CleanupIntermediateFiles uses this suffix to tell the interim file apart from a csv
		/// output the user asked for.
		/// </summary>
		const string INTERIM_FILE_EXT = "__TEMP__FILE__ONLY.csv";

		const string COMMAND_GET_INFO = "get_info";
		const string INPUT_SVC_TAGS_INTERNAL = "internal_sccm";
		const string INPUT_SVC_TAGS_INTERNAL_DB = "internal_sccm_db";
		/// <summary>
		/// Stripped with Replace to get the path; for example, config_file=c.xml gives c.xml.
		/// </summary>
		const string GET_INFO_CONFIG = "config_file=";

		const string COMMAND_COPY_TO_DB = "csv_to_db";

		const string COMMAND_SETUP_CONFIG = "setup_config";
		const string COMMAND_EXPORT_SVC_TAGS = "export_svc_tags";
		const string COMMAND_GENERATE_REPORTS = "generate_srs_templates";

		/// <summary>
		/// Shown for a wrong argument count and for /? or -?. The text is written out by hand
		/// rather than built from the command constants, so a renamed command has to be changed
		/// here as well.
		/// </summary>
		static void DisplayUsage() {
			Logger.log("WARRAN-DUG: Entering");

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
		/// Matches by process name only, so any other process with the same executable name counts
		/// as a running instance and makes Main stop at once.
		/// </summary>
		private static bool IsApplicationAlreadyRunning() {
			Logger.log("WARRAN-IAA: Entering");

			string curProcessName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
			System.Diagnostics.Process[] procs
						= System.Diagnostics.Process.GetProcessesByName(curProcessName);


			if (procs.Length > 1) {
				// Already one instance of the same appliction is running ...
				return true;
			}

			return false;
		}

		static void Main(string[] args) {
			Logger.log("WARRAN-MAI1: Entering");

			if (IsApplicationAlreadyRunning()) {
				Console.WriteLine("An instance of this application is already running.");
				Console.WriteLine();
				return;
			}

			Logger.log("----------------------------------------------------");
			Logger.log("WARRAN-MAI2: WARRANTYINFO LOGGING STARTED AT " + DateTime.Now.ToString());
			Logger.log("----------------------------------------------------");

			// The logged command line is the process name followed by the arguments joined with
			// single spaces, so any quoting around paths is not shown.
			string command = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
			for (int i = 0; i < args.Length; i++) {
				command = command + " " + args[i];
			}
			Logger.log("WARRAN-MAI3: Command-line : " + command);

			LogEnvironment();

			// Parsing must come before preferences are loaded, because UserPreferences is built
			// from the configFile that ParseCommandLine sets.
			if (!ParseCommandLine(args)) {
				return;
			}

			// Load the configured or default Warranty information preference. 
			userPreferences = new UserPreferences(configFile);

			// Load the user preferences from teh registry or config file.
			userPreferences.LoadPreferences();

			if (args[0].Equals(COMMAND_SETUP_CONFIG, StringComparison.CurrentCultureIgnoreCase)) {
				userPreferences.SetPreferences();
				return;
			} else if (args[0].Equals(COMMAND_GENERATE_REPORTS, StringComparison.CurrentCultureIgnoreCase)) {
				// The templates are opened by bare file name, so they are found relative to the
				// working directory, and the reports are written there too. A failure in one
				// template is logged inside the call and does not stop the next one.
				GenerateReportUsingTemplateAsXml("AllSystems.rdl", userPreferences.DbConnectionString);
				GenerateReportUsingTemplateAsXml("ActiveSystems.rdl", userPreferences.DbConnectionString);
				GenerateReportUsingTemplateAsXml("SystemsWithWarranty.rdl", userPreferences.DbConnectionString);
				return;
			} else if (args[0].Equals(COMMAND_COPY_TO_DB)) {
				// An empty connection string is refused here rather than passed on to the database
				// write; args[1] is the same path that was stored in csvIOFile.
				if (userPreferences.DbConnectionString != "") {
					DateTime dateTimeCopyStarted = DateTime.Now;
					if (!CsvAssetDataProvider.ExtractCsvDataToDatabase(csvIOFile, userPreferences.DbConnectionString)) {
						Logger.log("WARRAN-MAI4: An internal error occured while copying data from the csv file " + args[1] + " to the database.");
						return;
					}

					DateTime dateTimeCopyEnded = DateTime.Now;

					Logger.log("WARRAN-MAI5: Took " + TimeDifferenceAsString(dateTimeCopyStarted, dateTimeCopyEnded) +
						" to copy the data from the csv file " + args[1] + " to the database");
				} else {
					Logger.log("WARRAN-MAI6: ERROR - The Database connection string is not specified. The data cannot be copied to an unspecified database.");
				}
				return;
			} else if (args[0].Equals(COMMAND_EXPORT_SVC_TAGS) && args.Length > 2 && args[2].Equals(INPUT_SVC_TAGS_INTERNAL_DB)) {
				//The service tags are extracted locally from the sccm using database connection.
				Logger.log("WARRAN-MAI7: Attempting to retrieve service tags through SQL Query...");
				// This branch is tested before the WMI branch below, so export_svc_tags with
				// internal_sccm_db as its third argument is the only export form that reads the
				// database.
				ConfigMgrDataProvider sccmSqlProvider = new ConfigMgrDataProvider();

				serviceTagList = sccmSqlProvider.GetServiceTagList(userPreferences.DbConnectionString);
				if (serviceTagList != null && serviceTagList.Count >= 0) {
					Logger.log("WARRAN-MAI8: Retrieved " + serviceTagList.Count + " service tag/s", LoggingOption.ShowOnConsole);
				}
			} else if (args[0].Equals(COMMAND_EXPORT_SVC_TAGS) || csvIOFile.Equals(INPUT_SVC_TAGS_INTERNAL)) {
				//The service tags are extracted locally from the sccm using wmi.
				Logger.log("WARRAN-MAI9: Attempting to retrieve service tags through WMI Query...");
				ConfigMgrWmiProvider sccmWmiProvider = new ConfigMgrWmiProvider();
				//The namespace can be the one specified by the user OR the best available.
				if (userPreferences.WmiNamespace == "") {
					// The namespace that is found is written back into userPreferences and used
					// for the rest of this run.
					userPreferences.WmiNamespace = sccmWmiProvider.BestAvailableSccmWmiNamespace;
				}

				// If none was configured and none was found, serviceTagList stays null and the run
				// ends at the empty-list check below.
				if (userPreferences.WmiNamespace != "") {
					string completeWmiNamespaceToQuery = "";
					if (userPreferences.WmiComputer != "") {
						// A configured computer makes the path remote: computer C and namespace N
						// give \\C\N, while no computer gives just N.
						completeWmiNamespaceToQuery = @"\\" + userPreferences.WmiComputer + @"\";
					}
					completeWmiNamespaceToQuery += userPreferences.WmiNamespace;
					serviceTagList = sccmWmiProvider.GetServiceTagList(completeWmiNamespaceToQuery);
				}
			} else if (csvIOFile.Equals(INPUT_SVC_TAGS_INTERNAL_DB)) {
				//The service tags are extracted locally from the sccm using database connection.
				Logger.log("WARRAN-MAI10: Attempting to retrieve service tags through SQL Query...");
				// Reached for get_info internal_sccm_db; the tags come from the same query that
				// export uses.
				ConfigMgrDataProvider sccmSqlProvider = new ConfigMgrDataProvider();

				serviceTagList = sccmSqlProvider.GetServiceTagList(userPreferences.DbConnectionString);
			} else {
				//The service tags are obtained from the user supplied input file.
				StreamReader inputCsvServiceTagFile = null;
				// get_info with a csv path: each line, trimmed, is one service tag. No header line
				// is skipped, and a blank line becomes an empty tag.
				try {
					Logger.log("WARRAN-MAI11: Attempting to retrieve service tags from the " + csvIOFile + " file...");
					serviceTagList = new List<string>();
					inputCsvServiceTagFile = new StreamReader(csvIOFile);
					string serviceTagLine = null;
					while ((serviceTagLine = inputCsvServiceTagFile.ReadLine()) != null) {
						serviceTagList.Add(serviceTagLine.Trim());
					}

					inputCsvServiceTagFile.Close();
				} catch (Exception exception) {
					Logger.log("WARRAN-MAI12: An error occured while processing the input csv file : " + exception.Message, LoggingOption.ShowOnConsole);
					if (inputCsvServiceTagFile != null) {
						inputCsvServiceTagFile.Close();
					}
					return;
				}
			}

			// Null covers a namespace that could not be found. An empty list ends every command
			// here, so an export with no tags writes no file.
			if (serviceTagList == null || serviceTagList.Count < 1) {
				//The list of service tags to process is empty.
				Logger.log("WARRAN-MAI13: There are no service tags to process.", LoggingOption.ShowOnConsole);
				return;
			}

			if (args[0].Equals(COMMAND_EXPORT_SVC_TAGS)) {
				//The command is to simply dump list of service tags.
				if (!CsvAssetDataProvider.WriteServiceTagsToCsv(csvIOFile, serviceTagList)) {
					Logger.log("WARRAN-MAI14: An internal error occured while writing service tags to a csv file.");
				}

				Logger.log("WARRAN-MAI15: Service tags exported to file successfully.", LoggingOption.ShowOnConsole);
			} else {
				//The command is getinfo
				Logger.log("WARRAN-MAI16 " + serviceTagList.Count + " Service Tags to Process.", LoggingOption.ShowOnConsole);

				string outputFormat = userPreferences.OutputFormat;
				Logger.log("WARRAN-MAI17: The Warranty information will be retrieved in the " + outputFormat);

				// Writer and extension follow the output format, compared ignoring case. Any other
				// value writes csv into the interim file, which is loaded into the database
				// further below.
				fileToWrite = "Warranty_Information_" + DateTime.Now.ToString("MM_dd");
				if (outputFormat.Equals("csv", StringComparison.CurrentCultureIgnoreCase)) {
					userPreferenceWarrantyInfoWriter = new WarrantyInfoCsvWriter();
					fileToWrite += CSV_EXT;
				} else if (outputFormat.Equals("xml", StringComparison.CurrentCultureIgnoreCase)) {
					userPreferenceWarrantyInfoWriter = new WarrantyInfoXmlWriter();
					fileToWrite += XML_EXT;
				} else {
					userPreferenceWarrantyInfoWriter = new WarrantyInfoCsvWriter();
					fileToWrite += INTERIM_FILE_EXT;
				}

				// A failed Initialize is logged and ends the run.
				if (!userPreferenceWarrantyInfoWriter.Initialize(fileToWrite)) {
					Logger.log("WARRAN-MAI18: An internal error encountered while initializing the warranty information writer.");
					return;
				}

				DateTime dateTimeRetrievalStarted = DateTime.Now;

				// false means the web-service client could not be set up; the run then ends before
				// the writer is disposed or anything is loaded into the database.
				if (!RetrieveWarrantyInformation()) { // retrieve and write  
					return;
				}

				// Dispose comes before the interim file is read back by ExtractCsvDataToDatabase
				// below.
				if (userPreferenceWarrantyInfoWriter != null) {
					if (!userPreferenceWarrantyInfoWriter.Dispose()) {
						Logger.log("WARRAN-MAI19: An internal error encountered while disposing the warranty info writer.");
					}
				}

				// There was warranty info written to a csv file and the user preference is not a csv file, so 
				// extract the csv to a database and cleanup the csv file.
				if (!outputFormat.Equals("csv", StringComparison.CurrentCultureIgnoreCase) &&
					!outputFormat.Equals("xml", StringComparison.CurrentCultureIgnoreCase)) {
					DateTime dateTimeCopyDbStarted = DateTime.Now;

					// The interim file is deleted afterwards whether or not this load succeeded.
					if (!CsvAssetDataProvider.ExtractCsvDataToDatabase(fileToWrite, userPreferences.DbConnectionString)) {
						Logger.log("WARRAN-MAI20: An internal error occured while extracting data from interim csv file to write to the database.");
					}

					CleanupIntermediateFiles();

					DateTime dateTimeCopyDbEnded = DateTime.Now;

					Logger.log("WARRAN-MAI21: Took " + TimeDifferenceAsString(dateTimeCopyDbStarted, dateTimeCopyDbEnded) + " to extract the data from the interim file to the database");
				}

				// The total covers retrieval, writing, and any database load with its cleanup.
				DateTime dateTimeRetrievalEnded = DateTime.Now;

				Logger.log("WARRAN-MAI22: Took " + TimeDifferenceAsString(dateTimeRetrievalStarted, dateTimeRetrievalEnded) +
					" to process " + serviceTagList.Count + " Service Tags.", LoggingOption.ShowOnConsole);
			}
		}

		/// <summary>
		/// Logs the file name, file version and description of the calling assembly, then the OS
		/// version.
		/// </summary>
		static void LogEnvironment() {
			Logger.log("WARRAN-LET1: File and Enviorment ---------------");
			System.Diagnostics.FileVersionInfo fileVersionInfo =
				System.Diagnostics.FileVersionInfo.GetVersionInfo(
					System.Reflection.Assembly.GetCallingAssembly().Location
				);

			Logger.log("File: " + fileVersionInfo.FileName);
			Logger.log("FileVersion: " + fileVersionInfo.FileVersion);
			Logger.log("Description: " + fileVersionInfo.FileDescription);
			Logger.log("OS: " + Environment.OSVersion);
			Logger.log("-----------------------------------");
		}

		/// <summary>
		/// Line-based way of filling a report template: each line has at most one placeholder kind
		/// replaced, because the checks are else-if. An existing output is moved to .tmp first,
		/// deleted after success, and moved back if anything throws.
		/// </summary>
		static void GenerateReportUsingTemplate(string templateFile, string connString) {
			Logger.log("WARRAN-GRT1: Entering");

			DateTime dtDate = DateTime.Now;
			string outFile = "Report_" + dtDate.ToString("MM") + "_" + templateFile;
			try {
				string strProvider = "";
				string strIntegratedSecurity = "";
				// The provider match is case-sensitive, while the integrated-security match
				// lowercases both sides. For example, Data Source=S;Integrated Security=True gives
				// SQL and true.
				if (connString.Contains("Provider=SQLOLEDB")) {
					strProvider = "OLEDB";
				} else {
					strProvider = "SQL";
				}
				if (connString.ToLower().Contains("Integrated Security=SSPI".ToLower()) || connString.ToLower().Contains("Integrated Security=true".ToLower())) {
					strIntegratedSecurity = "true";
				} else {
					strIntegratedSecurity = "false";
				}

				if (File.Exists(outFile)) {
					File.Move(outFile, outFile + ".tmp");
				}

				StreamReader myReader = new StreamReader(templateFile);
				StreamWriter myWriter = new StreamWriter(outFile);
				string sLine = "";
				while ((sLine = myReader.ReadLine()) != null) {
					if (sLine.Contains("<!--PROVIDER-->")) {
						sLine = sLine.Replace("<!--PROVIDER-->", strProvider);
					} else if (sLine.Contains("<!--CONNECTION_STRING-->")) {
						sLine = sLine.Replace("<!--CONNECTION_STRING-->", connString);
					} else if (sLine.Contains("<!--INTEGRATED_SECURITY-->")) {
						sLine = sLine.Replace("<!--INTEGRATED_SECURITY-->", strIntegratedSecurity);
					}
					myWriter.WriteLine(sLine);
				}

				myReader.Close();
				myWriter.Close();
				Logger.log("The report file was generated for " + templateFile);
				File.Delete(outFile + ".tmp");
			} catch (Exception exc) {
				Logger.log("WARRAN-GRT2: Error in GenerateReportUsingTemplate: " + exc.Message);
				if (File.Exists(outFile + ".tmp")) {
					File.Move(outFile + ".tmp", outFile);
				}
			}
		}

		/// <summary>
		/// Sets the first DataProvider, ConnectString and IntegratedSecurity elements of the
		/// template through the XML DOM. The result is written as UTF-8 to Report_ plus the
		/// two-digit month plus the template name. An existing report with that name is kept as
		/// .tmp until the new one is written, then deleted; on any exception it is moved back.
		/// </summary>
		static void GenerateReportUsingTemplateAsXml(string templateFile, string connString) {
			Logger.log("WARRAN-GRX: Entering");
			DateTime dtDate = DateTime.Now;
			string outFile = "Report_" + dtDate.ToString("MM") + "_" + templateFile;
			try {
				string strProvider = "";
				string strIntegratedSecurity = "";
				// Same derivation as the line-based variant: SQLOLEDB in the connection string
				// gives OLEDB, anything else gives SQL, and SSPI or true integrated security in
				// any case gives true.
				if (connString.Contains("Provider=SQLOLEDB")) {
					strProvider = "OLEDB";
				} else {
					strProvider = "SQL";
				}
				if (connString.ToLower().Contains("Integrated Security=SSPI".ToLower()) || connString.ToLower().Contains("Integrated Security=true".ToLower())) {
					strIntegratedSecurity = "true";
				} else {
					strIntegratedSecurity = "false";
				}

				if (File.Exists(outFile)) {
					File.Move(outFile, outFile + ".tmp");
				}

				// The copy puts a file at outFile until the XmlTextWriter below overwrites it with
				// the edited document. If a later step throws and no older report was backed up,
				// this copy remains as outFile.
				File.Copy(templateFile, outFile);
				XmlDocument myDoc = new XmlDocument();
				// With no resolver, loading does not fetch external resources such as a DTD that
				// the template might name.
				myDoc.XmlResolver = null;
				myDoc.Load(templateFile);
				// Item(0) is null when a tag is absent; the assignment below then throws, and the
				// catch restores any backup.
				XmlNode dataProvider = myDoc.GetElementsByTagName("DataProvider").Item(0);
				XmlNode connectString = myDoc.GetElementsByTagName("ConnectString").Item(0);
				XmlNode intSecurity = myDoc.GetElementsByTagName("IntegratedSecurity").Item(0);
				dataProvider.InnerText = strProvider;
				connectString.InnerText = connString;
				intSecurity.InnerText = strIntegratedSecurity;
				myDoc.PreserveWhitespace = true;
				using (XmlTextWriter myWriter = new XmlTextWriter(outFile, Encoding.UTF8)) {
					myDoc.WriteTo(myWriter);
				}
				Logger.log("WARRAN-GRX2: The report file " + outFile + " was generated for " + templateFile);
				File.Delete(outFile + ".tmp");
			} catch (Exception exc) {
				Logger.log(exc.Message);
				// Restores the earlier report, replacing the copied template at outFile.
				if (File.Exists(outFile + ".tmp")) {
					File.Delete(outFile);
					File.Move(outFile + ".tmp", outFile);
				}
			}
		}

		/// <summary>
		/// Accepts 1 to 4 arguments and matches the command word with exact, case-sensitive
		/// comparisons. A config argument without the config_file= prefix is logged and ignored
		/// rather than rejected. Returns false when the run should stop; too few arguments for a
		/// command that reads args[1] throws, and that is caught as false.
		/// </summary>
		static bool ParseCommandLine(string[] args) {
			Logger.log("WARRAN-PCL1: Entering");
			try {
				if (args.Length < 1 || args.Length > 4) {
					DisplayUsage();
					Logger.log("WARRAN-PCL2: Invalid command-line arguments." +
						"Use NorveRia.exe -? for help on the command-line arguments.");
					return false;
				}

				if (args[0].Equals("/?") || args[0].Equals("-?")) {
					DisplayUsage();
					return false;
				}

				if (args[0].Equals(COMMAND_SETUP_CONFIG) || args[0].Equals(COMMAND_GENERATE_REPORTS)) {
					//arg[0] = setup_config
					//arg[1] = config_file=<configfile>
					if (args.Length == 2) {
						//The configuration file is specified.
						if (args[1].StartsWith(GET_INFO_CONFIG)) {
							configFile = args[1].Replace(GET_INFO_CONFIG, "");
						} else {
							Logger.log("WARRAN - PCL3: " + args[1] + " is an invalid config file parameter. Registry configuration will be used.");
						}
					}
				} else if (args[0].Equals(COMMAND_COPY_TO_DB)) {
					//arg[0] = csv_to_db
					//arg[1] = <infile.csv>
					//arg[2] = config_file=<configfile>
					csvIOFile = args[1];
					// A.CSV and a.csv both pass, since the comparison already ignores case.
					if (!csvIOFile.ToLower().EndsWith(CSV_EXT, StringComparison.CurrentCultureIgnoreCase)) {
						Logger.log("WARRAN-PCL4: ERROR - The file " + csvIOFile + " does not have a .csv extension.", LoggingOption.ShowOnConsole);
						return false;
					}

					if (args.Length == 3) {
						//The configuration file is specified separately from the csv file.
						if (args[2].StartsWith(GET_INFO_CONFIG)) {
							configFile = args[2].Replace(GET_INFO_CONFIG, "");
						} else {
							Logger.log("WARRAN-PCL5: " + args[2] + " is an invalid config file parameter. Registry configuration will be used.");
						}
					}
				} else if (args[0].Equals(COMMAND_EXPORT_SVC_TAGS)) {
					//arg[0] = export_svc_tags
					//arg[1] = <outfile.csv>
					//arg[2] = <internal_sccm_db|config_file=config.xml> (optional)
					//arg[3] = config_file=<configfile> (optional)
					//Note: internal_sccm and internal_sccm_db should not be used together in the same command
					csvIOFile = args[1];
					if (!csvIOFile.ToLower().EndsWith(CSV_EXT, StringComparison.CurrentCultureIgnoreCase)) {
						Logger.log("WARRAN-PCL6: ERROR - The file " + csvIOFile + " does not have a .csv extension.", LoggingOption.ShowOnConsole);
						return false;
					}

					// internal_sccm_db must be the third argument, and the config file must then
					// be the fourth. export_svc_tags out.csv internal_sccm_db with no fourth
					// argument logs PCL7 and leaves configFile empty.
					if (args.Length >= 3 && args[2].Equals(INPUT_SVC_TAGS_INTERNAL_DB)) {
						if (args.Length > 3 && args[3].StartsWith(GET_INFO_CONFIG)) {
							configFile = args[3].Replace(GET_INFO_CONFIG, "");
						} else {
							Logger.log("WARRAN-PCL7: Invalid config file parameter. Registry configuration will be used.");
						}
					} else if (args.Length == 3) {
						//The configuration file is specified separately from the csv file.
						if (args[2].StartsWith(GET_INFO_CONFIG)) {
							configFile = args[2].Replace(GET_INFO_CONFIG, "");
						} else {
							Logger.log("WARRAN-PCL8: " + args[2] + " is an invalid config file parameter. Registry configuration will be used.");
						}
					}
				} else if (args[0].Equals(COMMAND_GET_INFO)) {
					//arg[0] = get_info
					//arg[1] = <infile.csv>|internal_sccm
					//arg[2] = config_file=<configfile> (optional)
					csvIOFile = args[1];
					// Accepts a .csv path, or anything starting with internal_sccm, which also
					// covers internal_sccm_db.
					if (!csvIOFile.ToLower().EndsWith(CSV_EXT, StringComparison.CurrentCultureIgnoreCase) &&
						!csvIOFile.ToLower().StartsWith(INPUT_SVC_TAGS_INTERNAL.ToLower(), StringComparison.CurrentCultureIgnoreCase)) {
						Logger.log("WARRAN-PCL9: ERROR - " + csvIOFile + " is not a valid input parmeter for get_info", LoggingOption.ShowOnConsole);
						return false;
					}

					// With four arguments, both the third and fourth are ignored here, and the
					// same holds for csv_to_db.
					if (args.Length == 3) {
						//The configuration file is specified separately from the csv file.
						if (args[2].StartsWith(GET_INFO_CONFIG)) {
							configFile = args[2].Replace(GET_INFO_CONFIG, "");
						} else {
							Logger.log("WARRAN-PCL10: " + args[2] + " is an invalid config file parameter. Registry configuration will be used.");
						}
					}
				} else {
					Logger.log("WARRAN-PCL11: ERROR - The command " + args[0] + " is not valid.", LoggingOption.ShowOnConsole);
					return false;
				}
			} catch (Exception exception) {
				Logger.log("WARRAN-PCL12: ERROR - An unexpected exception occured while parsing the command-line : " + exception.Message, LoggingOption.ShowOnConsole);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Only creating the client and setting its proxy and credentials is guarded, and an
		/// exception there returns false. An empty ProxyServer uses the default system proxy;
		/// otherwise the given proxy is used with local addresses bypassed. Exceptions from
		/// ProcessAssetInformation are not caught here.
		/// </summary>
		static bool RetrieveWarrantyInformation() {
			Logger.log("WARRAN-RWI1: Entering");

			AssetService ws = null;
			try {
				ws = new AssetService();

				if (userPreferences.ProxyServer == "") {
					ws.Proxy = WebRequest.DefaultWebProxy;
				} else {
					ws.Proxy = new WebProxy(userPreferences.ProxyServer, true);
				}

				ws.Credentials = userPreferences.UserCredentials;
			} catch (Exception exception) {
				String errorMessage = "WARRAN-RWI2: A Web Service Initialization error occured : " + exception.Message +
					" The application will now exit. Retry later.";
				Console.WriteLine(errorMessage);
				Logger.log(errorMessage);
				return false;
			}

			// GetAssetInfo sets the same proxy and credentials on its own client, from the same
			// config file (or the registry).
			GetAssetInfo._config_file = configFile;
			GetAssetInfo getInfo = new GetAssetInfo();
			getInfo.ProcessAssetInformation(serviceTagList, userPreferenceWarrantyInfoWriter);
			return true;
		}

		/// <summary>
		/// Deletes fileToWrite only when it ends in the interim suffix, so a csv or xml output the
		/// user asked for is left in place. A failed delete is printed and logged, not thrown.
		/// </summary>
		static void CleanupIntermediateFiles() {
			Logger.log("WARRAN-CIF1: Entering");

			if (fileToWrite.EndsWith(INTERIM_FILE_EXT)) {
				if (File.Exists(fileToWrite)) {
					try {
						File.Delete(fileToWrite);
					} catch (Exception exception) {
						String errorMessage = "";
						errorMessage = "WARRAN-CIF2: The interim csv file " + fileToWrite + " cannot be deleted : " + exception.Message;
						Console.WriteLine(errorMessage);
						Logger.log(errorMessage);
					}
				}
			}
		}

		/// <summary>
		/// Lists only nonzero days, hours and minutes, then seconds, or milliseconds when the
		/// seconds part is zero. For example, 1 min 0.25 s gives 1 Minutes 250 Milliseconds, and 2
		/// h 5 s gives 2 Hours 5 Seconds, with the milliseconds dropped.
		/// </summary>
		static string TimeDifferenceAsString(DateTime begin, DateTime end) {
			Logger.log("WARRAN-TDS1: Entering");

			TimeSpan diff = end.Subtract(begin);
			string timeDifference = "";
			if (diff.Days != 0) {
				timeDifference += diff.Days + " Days ";
			}
			if (diff.Hours != 0) {
				timeDifference += diff.Hours + " Hours ";
			}
			if (diff.Minutes != 0) {
				timeDifference += diff.Minutes + " Minutes ";
			}
			if (diff.Seconds != 0) {
				timeDifference += diff.Seconds + " Seconds";
			} else
				timeDifference += diff.Milliseconds + " Milliseconds";

			return timeDifference;
		}
	}
}
