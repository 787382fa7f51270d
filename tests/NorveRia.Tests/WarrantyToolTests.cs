using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using AssetService.Stub;
using Xunit;

namespace NorveRia.Tests
{
    /// <summary>
    /// The commands that both warranty tools (019 Torritix.WarrantyInfo, 020 NorveRia) share, each run as the
    /// program's own process against the warranty service stand-in, started here on a free port.
    /// </summary>
    public abstract class WarrantyToolTests : IDisposable
    {
        /// <summary>Two held tags, an empty line, a tag the service doesn't hold, and a held asset without entitlements.</summary>
        protected const string Tags = "7QK2M3J\n9XW4B1K\n\n0UNKNWN\n4HN8C2L\n";

        /// <summary>What the stand-in holds for Tags (assets.xml), as a CSV output: one row an entitlement.</summary>
        protected static readonly string[] Csv =
        {
            "Service Tag,System ID,Build,Region,LOB,System Model,Ship Date,Service Level Code,Service Level Description,Provider,Start date,End Date,Days Left,Entitlement Type",
            "7QK2M3J,\"NOTEBOOK N640\",\"11\",\"Americas\",\"Notebook\",\"Notebook N640\",2009-03-17 00:00:00,\"ND\",\"Next Business Day Parts & Labor\",\"UNY\",2009-03-17 00:00:00,2012-03-17 00:00:00,0,Expired",
            "7QK2M3J,\"NOTEBOOK N640\",\"11\",\"Americas\",\"Notebook\",\"Notebook N640\",2009-03-17 00:00:00,\"CC\",\"Complete Care\",\"QLF\",2012-03-18 00:00:00,2030-03-17 00:00:00,1500,Active",
            "9XW4B1K,\"DESKTOP D760\",\"11\",\"Europe\",\"Desktop\",\"Desktop D760\",2010-06-02 00:00:00,\"4H\",\"4 Hour On-Site Service\",\"DMS\",2010-06-02 00:00:00,2031-06-02 00:00:00,2000,Active",
            "4HN8C2L,\"WORKSTATION W3500\",\"11\",\"Asia-Pacific\",\"Workstation\",\"Workstation W3500\",2011-01-20 00:00:00,,,,,,,",
        };

        protected readonly AssetServer Service =
            new AssetServer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "assets.xml"), 0).Start();

        /// <summary>The program's exe name without .exe.</summary>
        protected abstract string Program { get; }

        internal ProgramRun NewRun()
        {
            return new ProgramRun(Program, Service.Url);
        }

        public void Dispose()
        {
            Service.Stop();
        }

        [Fact]
        public void SetupConfigSavesTheTypedAnswersAndKeepsThemOnEnter()
        {
            ProgramRun run = NewRun().Run(
                "CORP\njsmith\nsecret\nhttp://proxy.example:3128\ndb\nProvider=SQLOLEDB;Server=db1;Database=SMS_ATX;Integrated Security=SSPI;\nroot\\SMS\\site_atx\nsccm01\n",
                "setup_config", "config_file=F.txt");

            string saved = run.Read("F.txt");
            string[] lines = saved.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(new[]
            {
                "ProxyUserName=jsmith",
                "ProxyUserDomain=CORP",
                "ProxyServer=http://proxy.example:3128",
                "OutputFormat=db",
                "DbConnectionString=Provider=SQLOLEDB;Server=db1;Database=SMS_ATX;Integrated Security=SSPI;",
                "WmiNamespaceToConnect=root\\SMS\\site_atx",
                "WmiComputer=sccm01",
            }, lines.Where(l => !l.StartsWith("ProxyEncryptedPassword=")));
            string password = lines.Single(l => l.StartsWith("ProxyEncryptedPassword=")).Substring(23);
            Assert.NotEmpty(Convert.FromBase64String(password));
            Assert.DoesNotContain("secret", saved);

            // Enter (here: the end of the input) keeps every value loaded from the file
            run.Run(null, "setup_config", "config_file=F.txt");
            Assert.Equal(saved, run.Read("F.txt"));
        }

        [Fact]
        public void GetInfoWritesTheServedAssetsAsCsvThenAsXml()
        {
            ProgramRun run = NewRun().Write("tags.csv", Tags).Write("F.txt", "OutputFormat=csv\n")
                .Run(null, "get_info", "tags.csv", "config_file=F.txt");

            Assert.Equal(Csv, File.ReadAllLines(Path.Combine(run.Folder, run.Find("Warranty_Information_??_??.csv"))));

            run.Write("F.txt", "OutputFormat=xml\n").Run(null, "get_info", "tags.csv", "config_file=F.txt");

            XElement[] assets = XDocument.Load(Path.Combine(run.Folder, run.Find("Warranty_Information_??_??.xml")))
                .Root.Elements("Asset").ToArray();
            Assert.Equal(new[] { "7QK2M3J", "9XW4B1K", "4HN8C2L" }, assets.Select(a => Value(a, "ServiceTag")));
            Assert.Equal(new[] { 2, 1, 0 }, assets.Select(a => a.Descendants().Count(e => e.Name.LocalName == "EntitlementData")));
            Assert.Equal("Next Business Day Parts & Labor", Value(assets[0], "ServiceLevelDescription"));
            Assert.Equal("Desktop D760", Value(assets[1], "SystemModel"));
            Assert.Equal("Active", Value(assets[1], "EntitlementType"));
        }

        [Fact]
        public void GetInfoWritesTheServedFieldsTrimmed()
        {
            // the stand-in serves this asset's text fields with a space before and after each
            ProgramRun run = NewRun().Write("tags.csv", "5PD3T7R\n").Write("F.txt", "OutputFormat=csv\n")
                .Run(null, "get_info", "tags.csv", "config_file=F.txt");

            Assert.Equal("5PD3T7R,\"NOTEBOOK N650\",\"11\",\"Americas\",\"Notebook\",\"Notebook N650\",2012-05-08 00:00:00,\"ND\",\"Next Business Day Parts\",\"UNY\",2012-05-08 00:00:00,2032-05-08 00:00:00,2200,Active",
                File.ReadAllLines(Path.Combine(run.Folder, run.Find("Warranty_Information_??_??.csv")))[1]);

            run.Write("F.txt", "OutputFormat=xml\n").Run(null, "get_info", "tags.csv", "config_file=F.txt");

            XElement asset = XDocument.Load(Path.Combine(run.Folder, run.Find("Warranty_Information_??_??.xml"))).Root.Element("Asset");
            Assert.Equal(new[] { "NOTEBOOK N650", "11", "Americas", "Notebook", "Notebook N650", "ND", "Next Business Day Parts", "UNY" },
                new[] { "SystemID", "Buid", "Region", "LOB", "SystemModel", "ServiceLevelCode", "ServiceLevelDescription", "Provider" }
                    .Select(name => Value(asset, name)));
        }

        [Fact]
        public void GetInfoAsXmlTwiceOnADayAddsTheAssetsInsideTheOneRoot()
        {
            ProgramRun run = NewRun().Write("tags.csv", Tags).Write("F.txt", "OutputFormat=xml\n")
                .Run(null, "get_info", "tags.csv", "config_file=F.txt").Run(null, "get_info", "tags.csv", "config_file=F.txt");

            XElement root = XDocument.Load(Path.Combine(run.Folder, run.Find("Warranty_Information_??_??.xml"))).Root;
            Assert.Equal(new[] { "7QK2M3J", "9XW4B1K", "4HN8C2L", "7QK2M3J", "9XW4B1K", "4HN8C2L" },
                root.Elements("Asset").Select(a => Value(a, "ServiceTag")));
        }

        [Fact]
        public void GenerateSrsTemplatesFillsTheThreeReports()
        {
            const string connection = "Provider=SQLOLEDB;Server=db1;Database=SMS_ATX;Integrated Security=SSPI;";
            ProgramRun run = NewRun().Write("F.txt", "DbConnectionString=" + connection + "\n")
                .Run(null, "generate_srs_templates", "config_file=F.txt");

            foreach (string template in new[] { "AllSystems.rdl", "ActiveSystems.rdl", "SystemsWithWarranty.rdl" })
            {
                XElement report = XDocument.Load(Path.Combine(run.Folder, run.Find("Report_??_" + template))).Root;
                Assert.Equal("OLEDB", Value(report, "DataProvider"));
                Assert.Equal(connection, Value(report, "ConnectString"));
                Assert.Equal("true", Value(report, "IntegratedSecurity"));
            }
        }

        [Fact]
        public void GenerateSrsTemplatesKeepsTheEarlierReportWhenATemplateLacksAnElement()
        {
            string earlier = "Report_" + DateTime.Now.ToString("MM") + "_AllSystems.rdl";
            ProgramRun run = NewRun().Write("F.txt", "DbConnectionString=Provider=SQLOLEDB;Server=db1;\n")
                .Write(earlier, "<Report>earlier</Report>");
            run.Write("AllSystems.rdl", run.Read("AllSystems.rdl").Replace("IntegratedSecurity", "Security"))
                .Run(null, "generate_srs_templates", "config_file=F.txt");

            Assert.Equal("<Report>earlier</Report>", run.Read(earlier));
            Assert.Empty(Directory.GetFiles(run.Folder, "*.tmp"));
            // the templates after it are still filled
            Assert.Equal("OLEDB", Value(XDocument.Load(Path.Combine(run.Folder, run.Find("Report_??_ActiveSystems.rdl"))).Root, "DataProvider"));
            Assert.Equal("OLEDB", Value(XDocument.Load(Path.Combine(run.Folder, run.Find("Report_??_SystemsWithWarranty.rdl"))).Root, "DataProvider"));
        }

        [Fact]
        public void SetupConfigInRegistryModeSaysNothingWasSavedWithoutTheSettingsKey()
        {
            // no config_file=: the settings go to the registry key, which this run's registry lacks
            ProgramRun run = NewRun().Run("CORP\n\n\ncsv\n\n\n", "setup_config");

            Assert.Contains("the user preferences were not saved", run.Output);
            Assert.DoesNotContain("successfully", run.Output);
        }

        [Fact]
        public void GetInfoReportsAMissingInputFile()
        {
            ProgramRun run = NewRun().Write("F.txt", "OutputFormat=csv\n").Run(null, "get_info", "missing.csv", "config_file=F.txt");

            Assert.Contains("An error occured while processing the input csv file : ", run.Output);
            Assert.Contains("missing.csv", run.Output);
            Assert.Empty(Directory.GetFiles(run.Folder, "Warranty_Information_*"));
        }

        protected static string Value(XElement element, string name)
        {
            return element.Descendants().First(e => e.Name.LocalName == name).Value;
        }
    }
}
