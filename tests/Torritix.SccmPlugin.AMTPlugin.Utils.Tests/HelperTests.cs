using Torritix.SccmPlugin.AMTPlugin.Utils.Encryption;
using Torritix.SccmPlugin.AMTPlugin.Utils.Matching;
using Torritix.SccmPlugin.AMTPlugin.Utils.Scheduler;
using Xunit;

namespace Torritix.SccmPlugin.AMTPlugin.Utils.Tests
{
    public class HelperTests
    {
        [Fact]
        public void AProtectedPasswordUnprotectsToItself()
        {
            string protectedPassword = Cryptor.ProtectPassword("P@ssw0rd é");
            Assert.NotEqual("P@ssw0rd é", protectedPassword);
            Assert.Equal("P@ssw0rd é", Cryptor.UnprotectPassword(protectedPassword));
            Assert.Equal("", Cryptor.UnprotectPassword(Cryptor.ProtectPassword("")));
        }

        [Theory]
        [InlineData("Passw0rd!", true)]
        [InlineData("Pa0!", false)]          // shorter than 8
        [InlineData("Password!", false)]     // no digit
        [InlineData("passw0rd!", false)]     // no upper case letter
        [InlineData("PASSW0RD!", false)]     // no lower case letter
        [InlineData("Passw0rd", false)]      // no other character
        [InlineData("Passw0rd_:,\"", false)] // only the characters that do not count
        public void AnAMTPasswordNeedsEightCharactersOfFourKinds(string password, bool strong)
        {
            Assert.Equal(strong, AMTStrongPassword.IsAMTStrongPassword(password));
        }

        [Theory]
        [InlineData("192.168.1.10", true)]
        [InlineData("1.0.0.0", true)]        // 0 only after the first octet
        [InlineData("0.1.2.3", false)]
        [InlineData("256.1.1.1", false)]
        [InlineData("10.01.1.1", false)]     // no leading zero
        [InlineData("10.1.1", false)]
        public void AnIPAddressIsFourDecimalOctets(string address, bool valid)
        {
            Assert.Equal(valid, IPAddressMatch.IsIPAddress(address));
        }

        [Fact]
        public void ACommandRunsAndGivesItsOutput()
        {
            CmdResults results = new CmdRunner().RunSync("echo", "hello from echo");
            Assert.True(results.Result);
            Assert.Equal("hello from echo", results.StandardOutput.Trim());

            // anything on standard error counts as a failure, and so does a program that cannot start
            CmdResults error = new CmdRunner().RunSync("ls", "/no-such-folder-here");
            Assert.False(error.Result);
            Assert.NotEmpty(error.StandardError);
            Assert.False(new CmdRunner().RunSync("no-such-program-here", "").Result);
        }
    }
}
