using System;
using System.Linq;
using System.Threading.Tasks;
using AmtDevice;
using KVMView.Properties;
using Torritix.AMTPlugin.Utils.Matching;
using Xunit;

namespace KVMView.Tests
{
    /// <summary>
    /// WsmanConfig on the AMT device stand-in (a fresh copy of tests/AmtDevices per test): the KVM
    /// enabling that the session window and the -winrm run do, and a power command of the menu.
    /// </summary>
    [Collection("KVMView")]
    public class DeviceTests
    {
        private const string Host = "amt-laptop.example.test";

        public DeviceTests(TestEnvironment environment)
        {
            environment.UseFreshDevices();
            Settings settings = Settings.Default;
            settings.Host = Host;
            settings.UserName = "admin";
            settings.Password = "P@ssw0rd1";
            settings.AdminUser = string.Empty;
            settings.UseTLS = false;
            settings.UseKerberos = false;
            settings.UseWsman = true;
            settings.EnableRedirection = true;
            settings.WirelessLinkAvailable = false;
        }

        [Fact]
        public void EnableKVMTurnsOnRedirectionAndTheKVMAccessPointWithTheSessionSettings()
        {
            Settings settings = Settings.Default;
            settings.UseRFB = false;
            settings.OptInPolicy = false;
            settings.SessionTimeout = 25;
            settings.DefaultScreen = 1;
            settings.LinkPreference = 1; // ME owns the wireless link

            EnableKVM();

            Device device = DeviceStore.Find(Host);
            CimInstance redirection = device.Enumerate("AMT_RedirectionService").Single();
            Assert.Equal("32771", redirection["EnabledState"]);
            Assert.Equal("true", redirection["ListenerEnabled"]);
            Assert.Equal("2", device.Enumerate("CIM_KVMRedirectionSAP").Single()["EnabledState"]);
            CimInstance kvm = device.Enumerate("IPS_KVMRedirectionSettingData").Single();
            Assert.Equal("25", kvm["SessionTimeout"]);
            Assert.Equal("1", kvm["DefaultScreen"]);
            Assert.Equal("false", kvm["OptInPolicy"]);
            Assert.Equal("false", kvm["Is5900PortEnabled"]);
            Assert.Equal("1", device.Enumerate("AMT_EthernetPortSettings").Single(p => p["InstanceID"] == "Intel(r) AMT Ethernet Port Settings 1")["LinkPreference"]);
            Assert.True(settings.WirelessLinkAvailable);
        }

        [Fact]
        public void ARandomRFBPasswordOpensPort5900WithAPasswordAMTTakes()
        {
            Settings settings = Settings.Default;
            settings.UseRFB = true;
            settings.RandomRFB = true;
            settings.RFBPassword = string.Empty;

            EnableKVM();

            CimInstance kvm = DeviceStore.Find(Host).Enumerate("IPS_KVMRedirectionSettingData").Single();
            Assert.Equal("true", kvm["Is5900PortEnabled"]);
            Assert.Equal(settings.RFBPassword, kvm["RFBPassword"]);
            Assert.Equal(8, settings.RFBPassword.Length);
            Assert.True(AMTStrongPassword.IsAMTStrongPassword(settings.RFBPassword));
        }

        [Fact]
        public void PowerOnOfThePowerMenuTurnsTheDeviceOn()
        {
            WsmanConfig config = new WsmanConfig();
            config.StartWSManSession();
            config.ChangePowerState(WsmanConfig.PowerState.PowerOffSoft);
            config.EndWSManSession();
            Assert.Equal("8", PowerState());

            // Tools > Power Control > Power On
            config.StartWSManSession();
            config.PowerOn();
            config.EndWSManSession();

            Assert.Equal("2", PowerState());
        }

        private static string PowerState()
        {
            return DeviceStore.Find(Host).Enumerate("CIM_AssociatedPowerManagementService").Single()["PowerState"];
        }

        // EnableKVM reports a failure in a message box after its retries, so it runs with a time limit.
        private static void EnableKVM()
        {
            WsmanConfig config = new WsmanConfig();
            try
            {
                config.CreateSession();
                Assert.True(Task.Run(() => config.EnableKVM()).Wait(TimeSpan.FromSeconds(60)), "EnableKVM did not end");
                Assert.Equal(0, Environment.ExitCode);
            }
            finally
            {
                Environment.ExitCode = 0;
            }
        }
    }
}
