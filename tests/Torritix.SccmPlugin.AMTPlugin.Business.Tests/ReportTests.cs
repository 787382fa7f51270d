using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Torritix.SccmPlugin.AMTPlugin.Business.ExtensionMethods;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;
using Torritix.SccmPlugin.AMTPlugin.Business.Types;
using Xunit;

namespace Torritix.SccmPlugin.AMTPlugin.Business.Tests
{
    /// <summary>
    /// The report builders that work on given data and the Excel export (no database server).
    /// </summary>
    public class ReportTests : IDisposable
    {
        // a row of the task view as the screen exports it: only its string properties become columns
        public class ResultRow
        {
            public string NetworkAddress { get; set; }
            public int Order { get; set; }
            public string Result { get; set; }
            public string Description { get; set; }
        }

        private readonly string dir = Path.Combine(Path.GetTempPath(), "amt2-business-" + Guid.NewGuid().ToString("N"));

        public ReportTests()
        {
            Directory.CreateDirectory(dir);
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        private static List<List<string>> ReadSheet(string path, out string sheetName)
        {
            using (SpreadsheetDocument doc = SpreadsheetDocument.Open(path, false))
            {
                WorkbookPart workbook = doc.WorkbookPart;
                Sheet sheet = workbook.Workbook.Sheets.Elements<Sheet>().Single();
                sheetName = sheet.Name;
                var part = (WorksheetPart)workbook.GetPartById(sheet.Id);
                return part.Worksheet.GetFirstChild<SheetData>().Elements<Row>()
                    .Select(r => r.Elements<Cell>().Select(c => c.CellValue.Text).ToList()).ToList();
            }
        }

        [Fact]
        public void TaskViewExportWritesAWorkbookWithTheHeadersAndRows()
        {
            var rows = new List<ResultRow>
            {
                new ResultRow { NetworkAddress = "client1.lab", Order = 1, Result = "Successful", Description = "done" },
                new ResultRow { NetworkAddress = "client2.lab", Order = 2, Result = "Error", Description = null }
            };
            DataTable table = rows.ToAdoTable(new[] { "Client", "Result Code", "Result" }, r => new object[] { r });
            Report report = ReportFacade.ReportFromDataTable(table);
            report.Title = "Task 7";
            string file = Path.Combine(dir, "task7.xlsx");

            Assert.True(ExportService.OpenXML(report.Title, file, report.Data, true));

            string sheetName;
            List<List<string>> sheet = ReadSheet(file, out sheetName);
            Assert.Equal("Task 7", sheetName);
            Assert.Equal(new[] { "Client", "Result Code", "Result" }, sheet[0]);
            Assert.Equal(new[] { "client1.lab", "Successful", "done" }, sheet[1]);
            Assert.Equal(new[] { "client2.lab", "Error", "" }, sheet[2]);
            Assert.Equal(3, sheet.Count);
        }

        [Fact]
        public void OpenXmlWithoutHeadersWritesTheRowsOnlyAndDatesAsText()
        {
            var table = new DataTable("HorizontalReport");
            table.Columns.Add("ServiceTag");
            table.Columns.Add("LastUpdated", typeof(DateTime));
            var when = new DateTime(2031, 5, 6, 7, 8, 9);
            table.Rows.Add("ABC1234", when);
            string file = Path.Combine(dir, "report.xlsx");

            Assert.True(ExportService.OpenXML("Report", file, table, false));

            string sheetName;
            List<List<string>> sheet = ReadSheet(file, out sheetName);
            Assert.Single(sheet);
            Assert.Equal(new[] { "ABC1234", Convert.ToString(when) }, sheet[0]);
        }

        [Fact]
        public void OpenXmlCutsALongTitleToTheSheetNameLimit()
        {
            var table = new DataTable();
            table.Columns.Add("ServiceTag");
            string file = Path.Combine(dir, "long.xlsx");

            Assert.True(ExportService.OpenXML("Task View - Power off all lab notebooks", file, table, true));

            string sheetName;
            ReadSheet(file, out sheetName);
            Assert.Equal("Task View - Power off all lab n", sheetName);
        }

        [Fact]
        public void ToAdoTableTakesTheStringPropertiesInOrderAndNullsAsDbNull()
        {
            var rows = new List<ResultRow> { new ResultRow { NetworkAddress = "a", Result = null, Description = "d" } };

            DataTable named = rows.ToAdoTable(null, r => new object[] { r });

            Assert.Equal(new[] { "NetworkAddress", "Result", "Description" },
                named.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.All(named.Columns.Cast<DataColumn>(), c => Assert.Equal(typeof(string), c.DataType));
            Assert.Equal("a", named.Rows[0]["NetworkAddress"]);
            Assert.Equal(DBNull.Value, named.Rows[0]["Result"]);
            Assert.Equal("d", named.Rows[0]["Description"]);

            // a task view with no client rows gives an empty table, which the screen skips
            Assert.Equal(0, new List<ResultRow>().ToAdoTable(null, r => new object[] { r }).Rows.Count);
        }

        [Fact]
        public void GetLocalizedValueGivesTheDisplayOfTheOptionWithTheValueOrElseTheDefaultName()
        {
            XDocument healthStates = XDocument.Parse(
                "<Options><Option selValue=\"5\" display=\"OK\" /><Option selValue=\"25\" display=\"Critical failure\" /></Options>");

            Assert.Equal("Critical failure", ReportFacade.GetLocalizedValue("CriticalFailure", 25, healthStates));
            Assert.Equal("Degraded", ReportFacade.GetLocalizedValue("Degraded", 10, healthStates));
        }
    }
}
