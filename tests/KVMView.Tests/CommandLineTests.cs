using System;
using KVMView.Properties;
using Xunit;

namespace KVMView.Tests
{
    /// <summary>
    /// The command line the AMT plug-in starts KVMView.exe with (Storage.EstablishKVMSession) and the
    /// one ConnectForm's WinRM button restarts it with.
    /// </summary>
    [Collection("KVMView")]
    public class CommandLineTests
    {
        [Fact]
        public void ThePlugInsCommandLineOpensTheWindowWithItsSessionSettingsAndCredentials()
        {
            Settings settings = Settings.Default;
            settings.UseTLS = false;
            settings.UseKerberos = false;
            settings.OptInPolicy = false;

            bool window = KVMSettings.ParseCommandLine(new[]
            {
                "-host", "amt-laptop.example.test", "-user", "admin", "-pass", "P@ssw0rd1",
                "-winusername", "CORP\\kvm", "-winpassword", "pass word", "-sessiontimeout", "25",
                "-defaultscreen", "1", "-tls", "-kerberos", "-optintimeout", "90"
            });
            KVMSettings.LoadCredentials();

            Assert.True(window);
            Assert.Equal("amt-laptop.example.test", settings.Host);
            Assert.Equal(25u, settings.SessionTimeout);
            Assert.Equal(1, settings.DefaultScreen);
            Assert.True(settings.UseTLS);
            Assert.True(settings.UseKerberos);
            Assert.True(settings.OptInPolicy);
            Assert.Equal(90u, settings.OptInPolicyTimeout);
            Assert.Equal("admin", settings.UserName);
            Assert.Equal("P@ssw0rd1", settings.Password);
            Assert.Equal("CORP\\kvm", settings.WinUsername);
            Assert.Equal("pass word", settings.WinPassword);
        }

        [Fact]
        public void NoptnTurnsUserConsentOffAndWinrmRunsWithoutTheWindow()
        {
            Settings.Default.OptInPolicy = true;

            Assert.True(KVMSettings.ParseCommandLine(new[] { "-host", "h", "-noptn" }));
            Assert.False(Settings.Default.OptInPolicy);
            Assert.False(KVMSettings.ParseCommandLine(new[] { "-winrm" }));
        }

        [Fact]
        public void AnUnknownArgumentOrAMissingValueIsRefused()
        {
            Assert.Throws<ArgumentException>(() => KVMSettings.ParseCommandLine(new[] { "-host", "h", "-screen", "1" }));
            Assert.Throws<ArgumentException>(() => KVMSettings.ParseCommandLine(new[] { "-user", "admin", "-pass" }));
        }
    }
}
