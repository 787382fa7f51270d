/*
 * ExportReport asks the user for an .xlsx path through a save dialog, seeded with a filename built
 * from the report title, then hands the report's DataTable to OpenXML, which streams it into a
 * workbook with a single sheet. OpenXML reports failure by returning false after logging, never by
 * throwing, and ExportReport turns that false into an error message box. Every cell, headers
 * included, is written as a string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Torritix.SccmPlugin.AMTPlugin.Business.Types;
using Torritix.SccmPlugin.AMTPlugin.Utils.Files;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.Win32;

namespace Torritix.SccmPlugin.AMTPlugin.Business.Repository
{
    /// <summary>
    /// Export datatable to Xlsx
    /// </summary>
    public static class ExportService
    {
        /// <summary>
        /// Exports the specified report
        /// </summary>
        /// <param name="rpt"></param>
        public static void ExportReport(Report rpt)
        {
            var filename = FileUtility.ValidFile(rpt.Title);
            // When the title yields an empty filename, the report type's name is used instead.
            if (filename.Length == 0)
                filename = rpt.ReportType.ToString();
            // Win32 file dialogs can change the process's current directory, so it is captured
            // here and restored in the finally block even if the dialog throws.
            var curDirectory = Directory.GetCurrentDirectory();
            
            try
            {
                //alright, show the saveDialog
                var saveDlg = new SaveFileDialog
                    {
                        Filter = "Excel Workbook (.xlsx)|*.xlsx",
                        Title = "Save " + rpt.Title,
                        DefaultExt = "xlsx",
                        FileName = filename + ".xlsx",
                        ValidateNames = true,
                        AddExtension = true,
                        CheckPathExists = true
                    };
                
                // ShowDialog returns a nullable bool, and both null and false (cancel) skip the
                // export.
                if (saveDlg.ShowDialog().GetValueOrDefault())
                {
                    //if user clicked OK
                    if (!ExportService.OpenXML(filename, saveDlg.FileName, rpt.Data, true))
                        System.Windows.MessageBox.Show("The report could not be exported to " + saveDlg.FileName + ".", "Save " + rpt.Title, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(curDirectory);
            }

        }

        
        /// <summary>
        /// Exports the passed-in data table to an Excel workbook per OpenXML
        /// </summary>
        /// <param name="title">Name of the Worksheet to save the data in</param>
        /// <param name="filePath">The path to save focus to</param>
        /// <param name="data">The data</param>
        /// <param name="includeHeaders">whether to include the datagrid column headers</param>
        /// <returns>whether the export succeeded</returns>
        public static bool OpenXML(String title, String filePath, DataTable data, bool includeHeaders)
        {
            // Starts true and only turns false in the catch block below.
            bool returnValue = true;
            try
            {
                using (SpreadsheetDocument spreadSheet = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook))
                {
                    WorkbookPart workbookPart = spreadSheet.AddWorkbookPart();
                    workbookPart.Workbook = new Workbook();
                    Sheets sheets = workbookPart.Workbook.AppendChild(new Sheets());
                    WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    // The sheet is named from the title argument, which ExportReport fills with
                    // the sanitized filename, not the report title; Excel allows at most 31
                    // characters, so a 40-character name keeps only its first 31.
                    Sheet sheet = new Sheet()
                    {
                        Id = spreadSheet.WorkbookPart.GetIdOfPart(worksheetPart),
                        SheetId = 1,
                        Name = title.Length > 31 ? title.Substring(0, 31) : title
                    };
                    sheets.Append(sheet);
                    
                    //write the rows
                    OpenXmlWriter writer = OpenXmlWriter.Create(worksheetPart);
                    // OpenXmlWriter streams the worksheet XML, so every start element needs a
                    // matching end element in reverse order: each Row, then SheetData, then
                    // Worksheet.
                    writer.WriteStartElement(new Worksheet());
                    writer.WriteStartElement(new SheetData());

                    //write the headers
                    if (includeHeaders)
                    {
                        // The optional header row holds one cell per DataColumn name, in column
                        // order.
                        writer.WriteStartElement(new Row());
                        foreach (DataColumn col in data.Columns)
                            writer.WriteElement(new Cell() { CellValue = new CellValue(col.ColumnName), DataType = CellValues.String });
                        writer.WriteEndElement();
                    }
                    // Cells carry no cell reference, so each row's values land in consecutive
                    // columns from A.
                    foreach (DataRow dr in data.Rows)
                    {
                        //start the satandard row
                        writer.WriteStartElement(new Row());

                        //go through each item and create cells
                        for (int i = 0; i < dr.ItemArray.Length; i++)
                        {
                            CellValues cellType = CellValues.String;
                            // Convert.ToString turns DBNull into an empty string and formats
                            // numbers and dates with the current culture.
                            String item = Convert.ToString(dr.ItemArray[i]);

                            writer.WriteElement(new Cell() { CellValue = new CellValue(item), DataType = cellType });
                        }
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndElement();
                    // The writer is closed while the document is still open so the streamed part
                    // is complete before disposal saves the package.
                    writer.Close();
                }
            }
            catch (Exception ex)
            {
                returnValue = false;
                // The exception is only logged; the caller sees just the false return value.
                Utilities.Logger.LogError(ex);
            }
            return returnValue;
        }

        /// <summary>
        /// Maps a DateTime column to the Date cell type and every other column type to String.
        /// </summary>
        private static CellValues GetColumnType(DataColumnCollection dcc, int index)
        {
            DataColumn dc = dcc[index];
            if (dc.DataType == typeof(DateTime))
                return CellValues.Date;
            else if (dc.DataType == typeof(string))
                return CellValues.String;
            else
                return CellValues.String;
            
        }
    }
}
