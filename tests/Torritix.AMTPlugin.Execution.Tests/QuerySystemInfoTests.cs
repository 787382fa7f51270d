using AmtDevice.Tests;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Execution.AMTUtils;
using Xunit;

namespace Torritix.AMTPlugin.Execution.Tests
{
    /// <summary>The discovery screen's (008) query of a found system, against the sample device.</summary>
    public class QuerySystemInfoTests
    {
        [Fact]
        public void GetSystemInfo_FillsTheSystemAndLeavesIncomplete()
        {
            TestDevice.Use();
            SystemInfo systemInfo = TestDevice.SystemInfo();

            TaskResults results = new QuerySystemInfo().GetSystemInfo(TestDevice.Connection(), systemInfo);

            // INCOMPLETE is what the query leaves when every read succeeded
            Assert.Equal(TaskResultCode.INCOMPLETE, results.ResultCode);
            Assert.Equal("8.1.40.1416", systemInfo.FirmwareVersion);
            Assert.Equal("amt-laptop", systemInfo.HostName);
            Assert.Equal(MachineType.Notebook, systemInfo.MachineType);
            Assert.Equal("7XK2QP1", systemInfo.ServiceTag);
        }
    }
}
