/*
 * Moves asset data between plain-text csv files and the rest of the program. WriteServiceTagsToCsv
 * makes sure the target file exists and appends one service tag per line. ExtractCsvDataToDatabase
 * skips a header line, turns every later line into a CsvAssetData through ExtractAssetData, and
 * hands the whole list with the connection string to ConfigMgrDataProvider.WriteWarrantyData. Both
 * methods report failure by returning false instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Torritix.WarrantyInfo {
	public class CsvAssetDataProvider {
		/// <summary>
		/// Appends instead of overwriting, so tags from earlier runs stay in the file. An empty
		/// list still creates the file and returns true. Exceptions from opening or writing are
		/// printed and give false.
		/// </summary>
		public static bool WriteServiceTagsToCsv(string csvFile, List<string> serviceTagList) {
			Logger.log("WARRAN-WST1: Entering");

			try {
				if (!File.Exists(csvFile)) {
					Logger.log("WARRAN-WST2: The file " + csvFile + " does not exist.", LoggingOption.ShowOnConsole);
					Logger.log("WARRAN-WST3: Creating the file.", LoggingOption.ShowOnConsole);
					try {
						// Create returns an open stream, and closing it at once releases the
						// handle so that AppendText below can open the same file.
						FileStream fileStream = File.Create(csvFile);
						fileStream.Close();
					} catch (Exception exception) {
						Logger.log("WARRAN-WST4: Error creating the file. Please create the file and try again. Exception found " + exception.Message, LoggingOption.ShowOnConsole);
						return false;
					}
				}

				StreamWriter streamWriter = null;

				//Open the file to write. Open in append mode.
				streamWriter = File.AppendText(csvFile);

				// The finally closes the writer even when a WriteLine throws, and the outer catch
				// then turns that exception into false.
				try {
					foreach (string serviceTag in serviceTagList) {
						streamWriter.WriteLine(serviceTag);
					}

					streamWriter.Flush();
				} finally {
					streamWriter.Close();
				}
			} catch (Exception exc) {
				Console.WriteLine(exc.Message);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Returns false when the file is missing or when reading throws; otherwise it returns
		/// whatever WriteWarrantyData returns. Every row is parsed before anything is sent, so all
		/// rows are held in memory at once.
		/// </summary>
		public static bool ExtractCsvDataToDatabase(string csvFile, string connectionString) {
			Logger.log("WARRAN-ECD1: Entering");

			//Fail if the csv file is not present to read
			if (!File.Exists(csvFile)) {
				Logger.log("WARRAN-ECD2: The file " + csvFile + " does not exist for extracting the data.");
				return false;
			}

			StreamReader streamReader = null;
			try {
				//Open the file to read.
				streamReader = new StreamReader(csvFile);
				string assetData;

				//Skip the first header line.
				assetData = streamReader.ReadLine();

				List<CsvAssetData> assetDataList = new List<CsvAssetData>();
				CsvAssetData eachCsvAssetData;

				// Each remaining line becomes one record, blank lines included: an empty line
				// splits into one empty piece, which gives a record whose fields are all empty.
				while ((assetData = streamReader.ReadLine()) != null) {
					eachCsvAssetData = new CsvAssetData();
					eachCsvAssetData.ExtractAssetData(assetData);
					assetDataList.Add(eachCsvAssetData);
				}

				streamReader.Close();

				ConfigMgrDataProvider sccmProvider = new ConfigMgrDataProvider();

				Logger.log("WARRAN-ECD3: Success in extraction, sending assetDataList");
				return (sccmProvider.WriteWarrantyData(connectionString, assetDataList));
			} catch (Exception exc) {
				Console.WriteLine(exc.Message);
				Logger.log("WARRAN-ECD4: Error in extraction: " + exc.Message);
				// streamReader is still null when the StreamReader constructor itself threw.
				if (streamReader != null) {
					streamReader.Close();
				}
				return false;
			}
		}
	}

	//The CsvAssetData is a place holder to hold asset information as read from the csv file.
	public class CsvAssetData {
		/// <summary>
		/// Column positions into assetDataField, in the order the columns appear in a csv row; its
		/// 14 members match NumFields.
		/// </summary>
		public enum FIELD_INDEX {
			SERVICETAG = 0,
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

		public const int NumFields = 14;
		public string[] assetDataField = new string[NumFields];

		/// <summary>
		/// Every field starts as an empty string, so columns missing from a short row read as empty
		/// rather than null.
		/// </summary>
		public CsvAssetData() {
			Logger.log("WARRAN-CAD1: Entering");

			for (int i = 0; i < NumFields; i++) {
				assetDataField[i] = "";
			}
		}

		public void ExtractAssetData(string csvLine) {
			Logger.log("WARRAN-EAD1: Entering");

			string[] stringInFields = csvLine.Split(',');
			int csvField = 0;

			// Pieces past the 14th field are ignored. Example: A,"b,c",D splits into A | "b | c" |
			// D; A is stored, "b opens a quoted value that ends at c", giving b,c, and D comes
			// last, so the fields are A, b,c, D.
			for (int i = 0; i < stringInFields.Length && csvField < NumFields; i++) {
				if (stringInFields[i].StartsWith("\"")
					&& stringInFields[i].EndsWith("\"")) {
					stringInFields[i] = stringInFields[i].Remove(0, 1);
					stringInFields[i] = stringInFields[i].Remove(stringInFields[i].Length - 1, 1);
					assetDataField[csvField++] = stringInFields[i];
				} else if (stringInFields[i].StartsWith("\"")) {
					string consolidatedString = stringInFields[i].Remove(0, 1);
					// This loop advances i itself, so the outer for resumes after the piece that
					// closed the quoted value.
					for (; !stringInFields[++i].EndsWith("\""); ) {
						// The commas between the joined parts are kept, so "a,b" is stored as
						// "a,b".
						consolidatedString += "," + stringInFields[i];
					}
					consolidatedString += "," + stringInFields[i].Remove(stringInFields[i].Length - 1, 1);
					assetDataField[csvField++] = consolidatedString;
				} else {
					assetDataField[csvField++] = stringInFields[i];
				}
			}
		}
	}
}
