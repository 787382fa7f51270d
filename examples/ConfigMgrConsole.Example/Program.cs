using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using AdminUI.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.AdminConsole;
using Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor;
using Microsoft.ConfigurationManagement.IntegrationDevelopmentKit;
using Microsoft.ConfigurationManagement.ManagementProvider;
using Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine;

namespace ConfigMgrConsole.Example
{
    /// <summary>
    /// Does the console's part for one console dialog or task sequence step page: loads a site data
    /// file into the console stand-in, creates the page or dialog named on the command line with its
    /// connection (dialogs: the selected folder node, then Initialize(); pages: SmsPageData with a new
    /// step of the given class, added to the task sequence package given with --ts, which is then
    /// open in the task sequence editor that frames the page), shows it, then prints what it added
    /// to or changed on the site. OK on a page applies it to the step and, in the editor, saves the
    /// task sequence to its package.
    /// A plug-in of the older task sequence editor (a type with GetTSEditorPackages) is registered:
    /// its actions are listed and the first one edits the first step of its type in the task sequence
    /// of --ts (or a new step), opened in the plug-in's task sequence information; --form and --file
    /// then open a form of the plug-in on a file (constructed with the file, its content and that
    /// task sequence information).
    /// Under Mono the registry values of the site file go to ./registry unless MONO_REGISTRY_PATH
    /// names another folder.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: ConfigMgrConsole.Example.exe <site data file> <Namespace.Type,Assembly> [Property=Value ...]");
                Console.WriteLine("       [--folder <ContainerNodeID>] [--step <step class>] [--ts <task sequence PackageID>] [--save <site data file>]");
                Console.WriteLine("       [--form <Namespace.Type,Assembly> --file <file>]");
                return 1;
            }
            if (Type.GetType("Mono.Runtime") != null && Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") == null)
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.GetFullPath("registry"));
            }
            SiteData site = SiteData.Load(args[0]);
            site.ApplyRegistry();
            WqlConnectionManager connection = new WqlConnectionManager(site);
            Type type = Type.GetType(args[1], true);
            string folder = Option(args, "--folder"), stepClass = Option(args, "--step") ?? "SMS_TaskSequence_Step", save = Option(args, "--save");
            string taskSequenceId = Option(args, "--ts");
            List<SiteInstance> before = site.Instances.ToList();
            Dictionary<SiteInstance, string> was = before.ToDictionary(i => i, Describe);

            Application.EnableVisualStyles();
            if (typeof(SmsCustomDialog).IsAssignableFrom(type))
            {
                SmsCustomDialog dialog = (SmsCustomDialog)Activator.CreateInstance(type);
                SetProperties(dialog, args);
                dialog.ConnectionManager = connection;
                if (folder != null)
                {
                    dialog.SelectedObject = connection.QueryProcessor.ExecuteQuery(
                        "SELECT * FROM SMS_ObjectContainerNode WHERE ContainerNodeID = " + folder).Cast<IResultObject>().FirstOrDefault();
                }
                dialog.UpdateInvoked += delegate { Console.WriteLine("console refresh: " + dialog.RefreshRequests.Count + " object(s)"); };
                dialog.Initialize();
                Console.WriteLine("dialog closed: " + dialog.ShowDialog());
            }
            else if (type.GetMethod("GetTSEditorPackages") != null)
            {
                RunOlderEditor(type, connection, taskSequenceId, Option(args, "--form"), Option(args, "--file"));
            }
            else
            {
                IResultObject step = connection.CreateEmbeddedObjectInstance(stepClass);
                SmsPageData pageData = new SmsPageData(connection, step);
                TaskSequenceEditorDialog editor = null;
                if (taskSequenceId != null)
                {
                    editor = new TaskSequenceEditorDialog(connection.QueryProcessor.ExecuteQuery(
                        "SELECT * FROM SMS_TaskSequencePackage WHERE PackageID = '" + taskSequenceId + "'").Cast<IResultObject>().Single());
                    pageData.RootDialog = editor;
                    pageData.ParentNode = editor.AddStep(step);
                }
                Control page = (Control)Activator.CreateInstance(type, pageData);
                SetProperties(page, args);
                bool applied = ShowPage(page, editor ?? new Form { Text = page.GetType().Name });
                foreach (string name in step.PropertyNames)
                {
                    Console.WriteLine("step " + name + " = " + step[name].StringValue);
                }
                if (applied && editor != null)
                {
                    IntegrationKitUtilities.AddTaskSequenceToPackage(connection, editor.TaskSequencePackage, editor.TaskSequence);
                }
            }

            foreach (SiteInstance instance in site.Instances)
            {
                if (!was.ContainsKey(instance))
                    Console.WriteLine("added:   " + Describe(instance));
                else if (was[instance] != Describe(instance))
                    Console.WriteLine("changed: " + Describe(instance));
            }
            foreach (SiteInstance instance in before.Where(i => !site.Instances.Contains(i)))
            {
                Console.WriteLine("deleted: " + was[instance]);
            }
            if (save != null)
            {
                site.Save(save);
            }
            return 0;
        }

        /// <summary>The older task sequence editor with the plug-in loaded.</summary>
        static void RunOlderEditor(Type pluginType, WqlConnectionManager connection, string taskSequenceId, string form, string file)
        {
            object plugin = Activator.CreateInstance(pluginType);
            ActionInformation action = null;
            foreach (TSEditorPackage package in (IList<TSEditorPackage>)pluginType.GetMethod("GetTSEditorPackages").Invoke(plugin, null))
            {
                foreach (TaskSequenceActionInformation information in package.TaskSequenceActionInformations)
                {
                    ActionInformation actionInformation = information as ActionInformation;
                    Console.WriteLine(actionInformation == null ? "category: " + information.Name : "action:   " + information.Name + " (" + actionInformation.ActionType.FullName + ")");
                    action = action ?? actionInformation;
                }
            }

            IResultObject taskSequencePackage = taskSequenceId == null ? null : connection.QueryProcessor.ExecuteQuery(
                "SELECT * FROM SMS_TaskSequencePackage WHERE PackageID = '" + taskSequenceId + "'").Cast<IResultObject>().Single();
            XmlDocument document = new XmlDocument();
            document.LoadXml(taskSequencePackage != null ? taskSequencePackage["Sequence"].StringValue : "<sequence version=\"3.00\" />");
            Type informationType = pluginType.Assembly.GetTypes().FirstOrDefault(t => t.IsSubclassOf(typeof(TaskSequenceInformation)));
            TaskSequenceInformation taskSequence = informationType != null
                ? (TaskSequenceInformation)Activator.CreateInstance(informationType, document) : new TaskSequenceInformation(document);
            if (action != null)
            {
                string stepType = ((RunCmdLineActionBase)Activator.CreateInstance(action.ActionType)).ExecutableName;
                XmlElement step = (XmlElement)document.SelectSingleNode("//step[@type='" + stepType + "']");
                DialogHandleInformation parent = new DialogHandleInformation(null, action, step);
                if (action.Handler(parent, action.ActionType, step == null))
                {
                    Console.WriteLine("step stored: " + parent.ActionElement.OuterXml);
                    if (taskSequencePackage != null)
                    {
                        taskSequencePackage["Sequence"].StringValue = document.DocumentElement.OuterXml;
                        taskSequencePackage.Put();
                    }
                }
                else
                {
                    Console.WriteLine("step not stored");
                }
            }
            if (form != null && file != null)
            {
                StringBuilder content = new StringBuilder(File.ReadAllText(file));
                Form editor = (Form)Activator.CreateInstance(Type.GetType(form, true), file, content, taskSequence);
                Console.WriteLine("form closed: " + editor.ShowDialog());
            }
        }

        static string Option(string[] args, string name)
        {
            int i = Array.IndexOf(args, name);
            return i > 0 && i + 1 < args.Length ? args[i + 1] : null;
        }

        static string Describe(SiteInstance instance)
        {
            string[] keys = { "PackageID", "ProgramName", "Name", "ContainerNodeID", "InstanceKey", "ServerNALPath", "SourceVersion" };
            return instance.ClassName + " " + string.Join(" ", keys.Where(k => instance[k] != null).Select(k => k + "=" + instance[k]));
        }

        /// <summary>Sets the public properties or fields named by Property=Value arguments.</summary>
        static void SetProperties(object target, string[] args)
        {
            for (int i = 2; i < args.Length; i++)
            {
                if (args[i].StartsWith("--", StringComparison.Ordinal))
                {
                    i++;
                    continue;
                }
                int equals = args[i].IndexOf('=');
                if (equals < 1)
                    continue;
                string name = args[i].Substring(0, equals), value = args[i].Substring(equals + 1);
                PropertyInfo property = target.GetType().GetProperty(name);
                FieldInfo field = target.GetType().GetField(name);
                Type valueType = property != null ? property.PropertyType : field != null ? field.FieldType : null;
                if (valueType == null)
                    throw new ArgumentException(target.GetType().Name + " has no public " + name);
                object converted = Convert.ChangeType(value, valueType, CultureInfo.InvariantCulture);
                if (property != null)
                    property.SetValue(target, converted, null);
                else
                    field.SetValue(target, converted);
            }
        }

        /// <summary>The editor's frame around a step page: OK applies the page to the step.</summary>
        static bool ShowPage(Control page, Form frame)
        {
            frame.ClientSize = new System.Drawing.Size(page.Width + 24, page.Height + 56);
            page.Location = new System.Drawing.Point(12, 12);
            Button ok = new Button { Text = "OK", Location = new System.Drawing.Point(frame.ClientSize.Width - 168, frame.ClientSize.Height - 34) };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(frame.ClientSize.Width - 87, frame.ClientSize.Height - 34) };
            ok.Click += delegate
            {
                Control errorControl;
                bool showError;
                SmsOsdEditorPageControl editorPage = page as SmsOsdEditorPageControl;
                if (editorPage == null || editorPage.Apply(out errorControl, out showError))
                {
                    frame.DialogResult = DialogResult.OK;
                }
                else if (errorControl != null)
                {
                    errorControl.Focus();
                }
            };
            frame.Controls.Add(page);
            frame.Controls.Add(ok);
            frame.Controls.Add(cancel);
            frame.CancelButton = cancel;
            DialogResult result = frame.ShowDialog();
            Console.WriteLine("page closed: " + result);
            return result == DialogResult.OK;
        }
    }
}
