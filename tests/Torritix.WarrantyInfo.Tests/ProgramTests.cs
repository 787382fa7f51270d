using System.IO;
using NorveRia.Tests;
using Xunit;

namespace Torritix.WarrantyInfo.Tests
{
    /// <summary>019 Torritix.WarrantyInfo: the shared commands (WarrantyToolTests) and its proxy setting.</summary>
    public class ProgramTests : WarrantyToolTests
    {
        protected override string Program { get { return "Torritix.WarrantyInfo"; } }

        [Fact]
        public void GetInfoCallsTheServiceThroughTheConfiguredProxy()
        {
            // the service's address can't be reached; the proxy (the stand-in) answers for it
            ProgramRun run = new ProgramRun(Program, "http://warranty.invalid/services/assetservice.asmx")
                .Write("tags.csv", Tags).Write("F.txt", "OutputFormat=csv\nProxyServer=http://127.0.0.1:" + Service.Port + "\n")
                .Run(null, "get_info", "tags.csv", "config_file=F.txt");

            Assert.Equal(Csv, File.ReadAllLines(Path.Combine(run.Folder, run.Find("Warranty_Information_??_??.csv"))));
        }
    }
}
