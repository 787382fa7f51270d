using System.IO;
using System.Windows.Forms;
using KVMView.Properties;
using Xunit;

namespace KVMView.Tests
{
    /// <summary>
    /// ConnectForm's Apply: the options become the saved settings, without the host and (unless
    /// allowed) without the credentials, and the IDE-R library settings follow the log level.
    /// </summary>
    [Collection("KVMView")]
    public class ConnectFormTests
    {
        [Fact]
        public void ApplySavesTheOptionsButNotTheHostNorCredentialsThatMayNotBeSaved()
        {
            Settings settings = Settings.Default;
            settings.Host = string.Empty;
            settings.LogLevel = KVMSettings.NormalLogging;

            using (ConnectForm form = new ConnectForm())
            {
                form.HideOptions(); // as the session window shows it when no host is given
                form.Show();
                Control<ComboBox>(form, "HostComboBox").Text = "amt-laptop.example.test";
                Control<CheckBox>(form, "UseLogonCheckBox").Checked = false;
                Control<TextBox>(form, "UserNameTextBox").Text = "admin";
                Control<TextBox>(form, "PasswordTextBox").Text = "P@ssw0rd1";
                Control<CheckBox>(form, "AllowSaveCheckBox").Checked = false;
                Control<CheckBox>(form, "UseTlsCheckBox").Checked = true;
                Control<NumericUpDown>(form, "IdleNumericUpDown").Value = 45;
                Control<ComboBox>(form, "ScreenComboBox").SelectedIndex = 1;
                Control<ComboBox>(form, "LinkPrefComboBox").SelectedIndex = 0; // ME owns wireless
                Control<ComboBox>(form, "LogComboBox").SelectedIndex = 1;      // Verbose

                Control<Button>(form, "SaveButton").PerformClick();
            }

            // the session goes on with what was entered
            Assert.Equal("amt-laptop.example.test", settings.Host);
            Assert.Equal("admin", settings.UserName);
            Assert.Equal(Resources.mc_ini_2, File.ReadAllText(KVMSettings.IniFile));

            // what was saved
            settings.Reload();
            Assert.Equal(string.Empty, settings.Host);
            Assert.Equal(string.Empty, settings.UserName);
            Assert.Equal(string.Empty, settings.Password);
            Assert.True(settings.UseTLS);
            Assert.Equal(45u, settings.SessionTimeout);
            Assert.Equal(1, settings.DefaultScreen);
            Assert.Equal(1u, settings.LinkPreference);
            Assert.Equal(KVMSettings.VerboseLogging, settings.LogLevel);
        }

        private static T Control<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }
    }
}
