/*
 * Exports a report's DataTable to an .xlsx workbook chosen by the user. ExportReport builds a file
 * name from the report title, falling back to the report type, and shows a save dialog. It then
 * hands the chosen path to OpenXML. OpenXML streams one worksheet, with an optional header row of
 * column names, and writes every cell as a string. It logs any exception and returns false instead
 * of throwing, and ExportReport turns that false into an error message box. The working directory
 * is put back after the dialog whatever happens.
 */
using System;
using System.Data;
using System.IO;
using Torritix.AMTPlugin.Business.Properties;
using Torritix.AMTPlugin.Business.Types;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Files;
using Torritix.AMTPlugin.Utils.Logging;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.Win32;

namespace Torritix.AMTPlugin.Business.Repository
{
    public static class ExportService
    {
        public static void ExportReport(Report rpt)
        {
            Log.write(LogLevel.VERBOSE, "RPOSIT-ERT1: Entering ");
            
            // Valid filename (no spaces, special, etc.)
            string fName = FileUtility.ValidFile(rpt.Title);
            // If the cleaned title is empty, the enum name is used instead, e.g.
            // ReportType.Provisioning gives "Provisioning.xlsx".
            if (fName.Length == 0)
            {
                fName = rpt.ReportType.ToString();
            }
            // Captured so the finally block can put the process's working directory back after the
            // dialog closes, even if saving throws.
            string origDir = Directory.GetCurrentDirectory();
            Log.write(LogLevel.VERBOSE, "RPOSIT-ERT2: " + fName + " " + origDir);
            try
            {
                var saveFileDialog = new SaveFileDialog
                {
                    Filter = "Excel Workbook (.xlsx)|*.xlsx",
                    Title = String.Format("Save {0}", rpt.Title),
                    DefaultExt = "xlsx",
                    FileName = fName + ".xlsx",
                    ValidateNames = true,
                    AddExtension = true,
                    CheckPathExists = true
                };

                // ShowDialog returns a nullable bool; only an explicit true, the user confirming a
                // path, leads to writing, while cancel does nothing.
                if (saveFileDialog.ShowDialog() == true)
                {
                    // The cleaned name, not the raw title, becomes the sheet name, and headers are
                    // always written here.
                    if (!OpenXML(fName, saveFileDialog.FileName, rpt.Data, true))
                    {
                        System.Windows.MessageBox.Show(String.Format("Could not save {0}.", saveFileDialog.FileName),
                            saveFileDialog.Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                    }
                }

            }
            finally
            {
                Directory.SetCurrentDirectory(origDir);
            }
        }

        /// <summary>
        /// Any exception while creating or writing the package is logged and turned into a false
        /// return, so callers must check the result rather than catch.
        /// </summary>
        public static bool OpenXML(string title, string filePath, DataTable data, bool includeHeaders)
        {
            Log.write(LogLevel.VERBOSE, "RPOSIT-OXL1: Entering   " + title +" " + filePath);
            bool ret = true;
            try
            {
                using (SpreadsheetDocument document = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook))
                {
                    WorkbookPart workbookpart = document.AddWorkbookPart();
                    workbookpart.Workbook = new Workbook();

                    Sheets sheetsElement = workbookpart.Workbook.AppendChild(new Sheets());

                    WorksheetPart worksheetPart = workbookpart.AddNewPart<WorksheetPart>();
                    // The workbook holds exactly one sheet with id 1, named after the passed
                    // title, cut to the 31 character sheet name limit.
                    Sheet sheet = new Sheet()
                    {
                        Id = document.WorkbookPart.GetIdOfPart(worksheetPart),
                        SheetId = 1,
                        Name = title.Length > 31 ? title.Substring(0, 31) : title
                    };
                    sheetsElement.Append(sheet);

                    // Elements are streamed rather than built in memory, so each WriteStartElement
                    // must be matched by a WriteEndElement in reverse order: Worksheet, SheetData,
                    // then each Row.
                    OpenXmlWriter writer = OpenXmlWriter.Create(worksheetPart);
                    writer.WriteStartElement(new Worksheet());
                    writer.WriteStartElement(new SheetData());

                    if (includeHeaders)
                    {
                        writer.WriteStartElement(new Row());
                        foreach (DataColumn col in data.Columns)
                        {
                            writer.WriteElement(new Cell() { CellValue = new CellValue(col.ColumnName), DataType = CellValues.String });
                        }
                        writer.WriteEndElement();
                    }

                    //Loop over data
                    foreach (DataRow rw in data.Rows)
                    {
                        //Loop over rows
                        writer.WriteStartElement(new Row());
                        // Every value, numbers and dates included, is written as a string via
                        // Convert.ToString; a DBNull cell becomes an empty string.
                        for (int rwCnt = 0; rwCnt < rw.ItemArray.Length; rwCnt++)
                        {
                            CellValues type = CellValues.String;
                            String val = Convert.ToString(rw.ItemArray[rwCnt]);
                            writer.WriteElement(new Cell() { CellValue = new CellValue(val), DataType = type });
                        }
                        writer.WriteEndElement();
                    }

                    // These two calls close SheetData and then Worksheet; dropping either leaves
                    // the sheet XML unbalanced.
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    // The writer is closed before the using block disposes the document, which
                    // saves the package.
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                ret = false;
                Utilities.Logger.LogError(ex);
            }
            return ret;
        }


        /// <summary>
        /// Maps the type of the column at index to a cell type: DateTime gives Date, and every
        /// other type, string included, gives String.
        /// </summary>
        private static CellValues GetColumnType(DataColumnCollection dcc, int index)
        {
            Log.write(LogLevel.VERBOSE, "RPOSIT-GCT1: Entering ");
            DataColumn rtnCol = dcc[index];
            if (rtnCol.DataType == typeof(DateTime))
            {
                return CellValues.Date;
            }
            if (rtnCol.DataType == typeof(string))
            {
                return CellValues.String;
            }
            Log.write(LogLevel.VERBOSE, "RPOSIT-GCT2: Cellvalues: "+ CellValues.String);

            return CellValues.String;
        }

    }
}
