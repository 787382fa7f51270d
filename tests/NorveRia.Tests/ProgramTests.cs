using Xunit;

namespace NorveRia.Tests
{
    /// <summary>020 NorveRia: the shared commands (WarrantyToolTests) and its own command-line checks.</summary>
    public class ProgramTests : WarrantyToolTests
    {
        protected override string Program { get { return "NorveRia"; } }

        [Fact]
        public void NoArgumentsShowTheUsage()
        {
            ProgramRun run = new ProgramRun(Program).Run(null);

            Assert.Contains("USAGE", run.Output);
            Assert.Contains("NorveRia setup_config config_file=<config file>", run.Output);
        }

        [Fact]
        public void GetInfoRefusesAnInputThatIsNoCsvFile()
        {
            ProgramRun run = new ProgramRun(Program).Run(null, "get_info", "tags.txt");

            Assert.Contains("tags.txt is not a valid input parmeter for get_info", run.Output);
            Assert.DoesNotContain("USAGE", run.Output);
        }
    }
}
