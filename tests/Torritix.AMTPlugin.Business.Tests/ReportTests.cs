using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Torritix.AMTPlugin.Business.ExtensionMethods;
using Torritix.AMTPlugin.Business.Repository;
using Xunit;

namespace Torritix.AMTPlugin.Business.Tests
{
    /// <summary>
    /// The report builders that work on given data, and the Excel export of a report's table (the
    /// builders that read stored reports need the SQL Server database).
    /// </summary>
    public class ReportTests
    {
        public ReportTests()
        {
            TestFolder.Enter();
        }

        private static string[][] ReadSheet(string path, out string sheetName)
        {
            using (SpreadsheetDocument document = SpreadsheetDocument.Open(path, false))
            {
                WorkbookPart workbook = document.WorkbookPart;
                Sheet sheet = workbook.Workbook.Sheets.Elements<Sheet>().Single();
                sheetName = sheet.Name;
                var worksheet = (WorksheetPart)workbook.GetPartById(sheet.Id);
                return worksheet.Worksheet.GetFirstChild<SheetData>().Elements<Row>()
                    .Select(r => r.Elements<Cell>().Select(c => c.CellValue.Text).ToArray()).ToArray();
            }
        }

        [Fact]
        public void The_export_writes_a_workbook_of_the_table_with_its_headers()
        {
            var table = new DataTable("HorizontalReport");
            table.Columns.Add("ServiceTag");
            table.Columns.Add("MemorySize");
            table.Columns.Add("LastUpdated", typeof(DateTime));
            table.Rows.Add("ABC1234", "8192", new DateTime(2020, 5, 17, 10, 30, 0));
            table.Rows.Add("DEF5678", null, null);
            string path = Path.Combine(Directory.GetCurrentDirectory(), "HardwareInventory.xlsx");

            Assert.True(ExportService.OpenXML("Hardware Inventory", path, table, true));

            string sheetName;
            string[][] rows = ReadSheet(path, out sheetName);
            Assert.Equal("Hardware Inventory", sheetName);
            Assert.Equal(new[] { "ServiceTag", "MemorySize", "LastUpdated" }, rows[0]);
            Assert.Equal(new[] { "ABC1234", "8192", Convert.ToString(new DateTime(2020, 5, 17, 10, 30, 0)) }, rows[1]);
            Assert.Equal(new[] { "DEF5678", "", "" }, rows[2]);
            Assert.Equal(3, rows.Length);
        }

        [Fact]
        public void A_title_longer_than_a_sheet_name_is_cut_to_its_first_31_characters()
        {
            var table = new DataTable();
            table.Columns.Add("ServiceTag");
            string path = Path.Combine(Directory.GetCurrentDirectory(), "Long.xlsx");

            Assert.True(ExportService.OpenXML("Task View - Power off all lab notebooks", path, table, true));

            string sheetName;
            ReadSheet(path, out sheetName);
            Assert.Equal("Task View - Power off all lab n", sheetName);
        }

        [Fact]
        public void An_export_that_cannot_be_written_returns_false()
        {
            var table = new DataTable();
            table.Columns.Add("ServiceTag");

            Assert.False(ExportService.OpenXML("Report", Path.Combine(Directory.GetCurrentDirectory(), "missing", "r.xlsx"), table, true));
        }

        [Fact]
        public void A_coded_value_shows_the_first_option_of_its_code_else_its_name()
        {
            XDocument options = XDocument.Parse(
                "<Options><Option selValue='2' display='Unknown' /><Option selValue='3' display='OK' /><Option selValue='3' display='Fine' /></Options>");

            Assert.Equal("OK", ReportFacade.GetLocalizedValue("Ok", 3, options));
            Assert.Equal("Degraded", ReportFacade.GetLocalizedValue("Degraded", 5, options));
        }

        private class Machine
        {
            public string HostName { get; set; }
            public int Size { get; set; }
            public string Model { get; set; }
        }

        [Fact]
        public void A_list_becomes_a_table_of_its_text_properties_under_the_given_headers()
        {
            var list = new[] { new Machine { HostName = "pc1", Size = 1, Model = "M1" }, new Machine { HostName = "pc2", Size = 2, Model = null } };

            DataTable table = list.ToAdoTable(new[] { "Host", "Model number" }, r => null);

            Assert.Equal(new[] { "Host", "Model number" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { "pc1", "M1" }, table.Rows[0].ItemArray);
            Assert.Equal(new object[] { "pc2", DBNull.Value }, table.Rows[1].ItemArray);

            // an empty list, as a task view with no client rows, gives the headers and no rows
            DataTable empty = new Machine[0].ToAdoTable(new[] { "Host", "Model number" }, r => null);
            Assert.Equal(new[] { "Host", "Model number" }, empty.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(0, empty.Rows.Count);
        }
    }
}
