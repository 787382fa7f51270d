using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace OemDeployment.Tests
{
    /// <summary>
    /// The console's part in the page tests: the registry of a test folder (set before any registry
    /// access of the process), the site, a new step opened in the task sequence editor, and the
    /// answers a user gives to the windows the page opens.
    /// </summary>
    static class TestConsole
    {
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "OemDeployment.Tests." + Guid.NewGuid().ToString("N"));

        static TestConsole()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "registry"));
            Environment.SetEnvironmentVariable("SystemDrive", Folder);
        }

        /// <summary>Writes the kit's values under HKLM\key (DebugLogging 0: no trace log).</summary>
        public static void SetKit(string key, string installationDirectory, string configFile, string mergeTemplate)
        {
            string path = @"HKEY_LOCAL_MACHINE\" + key;
            Microsoft.Win32.Registry.SetValue(path, "InstallationDirectory", installationDirectory);
            Microsoft.Win32.Registry.SetValue(path, "XMLConfigurationFile", configFile);
            Microsoft.Win32.Registry.SetValue(path, "RebootTaskSequenceMergeTemplate", mergeTemplate);
            Microsoft.Win32.Registry.SetValue(path, "DebugLogging", 0, Microsoft.Win32.RegistryValueKind.DWord);
        }

        public static WqlConnectionManager Connect(string siteFile)
        {
            return new WqlConnectionManager(SiteData.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, siteFile)));
        }

        /// <summary>A new step of the class; with a task sequence package ID it is added to that task sequence, open in the editor.</summary>
        public static SmsPageData NewStep(WqlConnectionManager connection, string stepClass, string taskSequenceId, string controlValues)
        {
            IResultObject step = connection.CreateEmbeddedObjectInstance(stepClass);
            if (controlValues != null)
                step["ControlValues"].StringValue = controlValues;
            SmsPageData pageData = new SmsPageData(connection, step);
            if (taskSequenceId != null)
            {
                TaskSequenceEditorDialog editor = new TaskSequenceEditorDialog(connection.QueryProcessor.ExecuteQuery(
                    "SELECT * FROM SMS_TaskSequencePackage WHERE PackageID = '" + taskSequenceId + "'").Cast<IResultObject>().Single());
                pageData.RootDialog = editor;
                pageData.ParentNode = editor.AddStep(step);
            }
            return pageData;
        }

        /// <summary>
        /// Runs the action; each window it opens is handed once to answer (message boxes are
        /// answered with Yes or OK unless answer closes them).
        /// </summary>
        public static void Answering(Action action, Action<Form> answer)
        {
            HashSet<Form> seen = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !seen.Contains(f)).ToList())
                {
                    seen.Add(form);
                    // Posted, so that a window the answer opens gets its own answer (the timer does
                    // not tick again while a tick runs).
                    Form answered = form;
                    form.BeginInvoke((Action)(() => answer(answered)));
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>Shows the page in a window, as the editor does (controls of a hidden page count as hidden).</summary>
        public static Form Show(Control page)
        {
            Form frame = new Form { ClientSize = page.Size };
            frame.Controls.Add(page);
            frame.Show();
            return frame;
        }

        /// <summary>The editor's OK: applies the page; a message it shows (a refusal) is closed.</summary>
        public static bool Apply(SmsOsdEditorPageControl page)
        {
            bool applied = false;
            Answering(() =>
            {
                Control errorControl;
                bool showError;
                applied = page.Apply(out errorControl, out showError);
            }, form => form.Close());
            return applied;
        }

        public static bool IsMessageBox(Form form)
        {
            return form.GetType().Name == "MessageBoxForm";
        }

        /// <summary>Presses the button with this text.</summary>
        public static void Press(Form form, string text)
        {
            form.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
