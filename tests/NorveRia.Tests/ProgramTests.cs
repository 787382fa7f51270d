using Xunit;

namespace NorveRia.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void NoArgumentsShowTheUsage()
        {
            ProgramRun run = new ProgramRun().Run(null);

            Assert.Contains("USAGE", run.Output);
            Assert.Contains("NorveRia setup_config config_file=<config file>", run.Output);
        }

        [Fact]
        public void GetInfoRefusesAnInputThatIsNoCsvFile()
        {
            ProgramRun run = new ProgramRun().Run(null, "get_info", "tags.txt");

            Assert.Contains("tags.txt is not a valid input parmeter for get_info", run.Output);
            Assert.DoesNotContain("USAGE", run.Output);
        }
    }
}
