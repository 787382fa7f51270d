using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace SccmPluginDialogs.Tests
{
    /// <summary>
    /// Does the console's and the user's part for the import dialogs of 016 and 017: a site with two
    /// distribution points, the dialog opened on it, buttons pressed, and what the dialog shows
    /// while a handler runs answered: message boxes with the given button, a results form closed
    /// once its import has ended.
    /// </summary>
    static class ConsoleUser
    {
        /// <summary>A folder of the test's own; the registry and DCIP.log go there.</summary>
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "SccmPluginDialogs.Tests." + Guid.NewGuid().ToString("N"));

        public const string UserKey = @"HKEY_CURRENT_USER\SOFTWARE\Torritix\ClientIntegrationPack";

        static ConsoleUser()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "registry"));
            Environment.SetEnvironmentVariable("SystemDrive", Folder);
        }

        public static WqlConnectionManager Site()
        {
            WqlConnectionManager connection = new WqlConnectionManager(new SiteData("TST", "CM01", "5.00.7958.1000"));
            foreach (string server in new[] { "DP01", "DP02" })
            {
                IResultObject dp = connection.CreateInstance("SMS_SystemResourceList");
                dp["RoleName"].StringValue = "SMS Distribution Point";
                dp["SiteCode"].StringValue = "TST";
                dp["ServerName"].StringValue = server;
                dp["NALPath"].StringValue = "[\"Display=\\\\" + server + "\\\"]MSWNET:[\"SMS_SITE=TST\"]\\\\" + server + "\\";
                dp.Put();
            }
            return connection;
        }

        /// <summary>Opens the dialog as the console does (its Load event runs) and checks the distribution point.</summary>
        public static T Open<T>(WqlConnectionManager connection, string distributionPoint) where T : SmsCustomDialog, new()
        {
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            T dialog = new T();
            dialog.ConnectionManager = connection;
            dialog.Initialize();
            dialog.Show();
            Application.DoEvents();
            CheckedListBox dps = Find<CheckedListBox>(dialog, "checkedListDistributionPoints");
            if (distributionPoint != null)
                dps.SetItemChecked(dps.Items.IndexOf(distributionPoint), true);
            return dialog;
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>Presses the dialog's button; returns the captions of the message boxes it showed.</summary>
        public static List<string> Press(Form dialog, string button, string answer)
        {
            return While(dialog, answer, delegate { Find<Button>(dialog, button).PerformClick(); });
        }

        /// <summary>Does what the user does; returns the captions of the message boxes it showed.</summary>
        public static List<string> While(Form dialog, string answer, Action action)
        {
            List<string> captions = new List<string>();
            System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 100 };
            user.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f != dialog).ToList())
                {
                    bool messageBox = form.GetType().Name == "MessageBoxForm";
                    Button press = form.Controls.Find("buttonClose", true).OfType<Button>().FirstOrDefault()
                        ?? form.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == answer)
                        ?? form.Controls.OfType<Button>().FirstOrDefault();
                    if (press == null || !press.Enabled)
                        continue;
                    if (messageBox)
                        captions.Add(form.Text);
                    press.PerformClick();
                }
            };
            user.Start();
            try
            {
                action();
            }
            finally
            {
                user.Stop();
                user.Dispose();
            }
            return captions;
        }
    }
}
