using Torritix.AMTPlugin.Data.Settings.Connection;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils.SettingsIO;
using Xunit;

namespace AmtDevice.Tests
{
    /// <summary>The part of the shared TestDevice (tests/AmtDevices) in this plug-in version's types.</summary>
    static partial class TestDevice
    {
        static partial void LoadSettings()
        {
            Assert.True(SettingsIO.loadProgramSettings());
        }

        /// <summary>The connection the task scheduler makes for the client (the device's account).</summary>
        public static Connection Connection(string host = Host)
        {
            Connection connection = new Connection();
            connection.NetworkAddress = host;
            connection.Username = "admin";
            connection.Password = "P@ssw0rd1";
            return connection;
        }

        public static SystemInfo SystemInfo()
        {
            return new SystemInfo(new Client(Host));
        }
    }
}
