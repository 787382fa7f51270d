// Stand-in for the older task sequence editor's plug-in interface (namespace AdminUI.TaskSequenceEditor),
// its error box (DialogFramework.DialogErrorBox) and its reboot merge dialog (CustomReboot.RebootMergeDialog).
// A plug-in hands the editor its actions (TSEditorPackage: categories, and actions with a handler that
// edits a step). The editor (here: the example host or a test) keeps the open task sequence document in
// a TaskSequenceInformation (the last one created is Instance), and calls an action's handler with a
// DialogHandleInformation (owner window, action, the step element or null for a new step). The
// handler shows an ActionDialog: the step's name and description, and the options page of the
// action's assembly (its class derived from RunCmdLineOptionsBase that no class derives from; the
// page is its own AbstractEditor). OK stores the step, as CreateActionElement builds it from the
// action's properties, in place of the edited element or at the end of the document.
// Step element: <step type="executable" name="..." description="..."><property name="..." value="..." /></step>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace AdminUI.TaskSequenceEditor
{
    /// <summary>Edits a step of the action type (isNew: a new step); true when the step was stored.</summary>
    public delegate bool MethodHandler(DialogHandleInformation parent, Type action, bool isNew);

    /// <summary>The actions and categories a plug-in adds to the editor's Add menu.</summary>
    public class TSEditorPackage
    {
        readonly List<TaskSequenceActionInformation> informations = new List<TaskSequenceActionInformation>();

        public List<TaskSequenceActionInformation> TaskSequenceActionInformations
        {
            get { return informations; }
        }
    }

    /// <summary>An entry of the Add menu.</summary>
    public abstract class TaskSequenceActionInformation
    {
        protected TaskSequenceActionInformation(string name, Bitmap image)
        {
            Name = name;
            Image = image;
        }

        public string Name { get; private set; }
        public Bitmap Image { get; private set; }
    }

    /// <summary>A submenu; the actions after it belong to it.</summary>
    public class ActionCategoryInformation : TaskSequenceActionInformation
    {
        public ActionCategoryInformation(string name, Bitmap image)
            : base(name, image)
        {
        }
    }

    /// <summary>An action: its step class and the handler that edits a step of it.</summary>
    public class ActionInformation : TaskSequenceActionInformation
    {
        public ActionInformation(string name, Bitmap image, Type actionType, MethodHandler handler, bool option)
            : base(name, image)
        {
            ActionType = actionType;
            Handler = handler;
            Option = option;
        }

        public Type ActionType { get; private set; }
        public MethodHandler Handler { get; private set; }

        /// <summary>The last argument; the editor stand-in keeps it and reads nothing of it.</summary>
        public bool Option { get; private set; }
    }

    /// <summary>What the editor hands to an action's handler.</summary>
    public class DialogHandleInformation
    {
        public DialogHandleInformation(IWin32Window owner, ActionInformation action, XmlElement actionElement)
        {
            Owner = owner;
            Action = action;
            ActionElement = actionElement;
        }

        public IWin32Window Owner { get; private set; }
        public ActionInformation Action { get; private set; }

        /// <summary>The step edited (null: a new one); after OK, the stored step.</summary>
        public XmlElement ActionElement { get; set; }
    }

    public enum LaunchConfigurationError
    {
        Success
    }

    /// <summary>The task sequence open in the editor.</summary>
    public class TaskSequenceInformation
    {
        public TaskSequenceInformation(XmlDocument taskSequenceDocument)
        {
            TaskSequenceDocument = taskSequenceDocument;
            TaskSequenceErrors = LaunchConfigurationError.Success;
            Instance = this;
        }

        /// <summary>The task sequence information created last.</summary>
        public static TaskSequenceInformation Instance { get; private set; }

        public LaunchConfigurationError TaskSequenceErrors { get; protected set; }

        public XmlDocument TaskSequenceDocument { get; private set; }

        /// <summary>A step element of the document (properties in the order of their names); empty names and descriptions are left out.</summary>
        public XmlElement CreateActionElement(string type, string name, string description, Hashtable properties)
        {
            XmlElement step = TaskSequenceDocument.CreateElement("step");
            step.SetAttribute("type", type);
            if (!string.IsNullOrEmpty(name))
                step.SetAttribute("name", name);
            if (!string.IsNullOrEmpty(description))
                step.SetAttribute("description", description);
            foreach (string key in properties.Keys.Cast<object>().Select(k => Convert.ToString(k)).OrderBy(k => k, StringComparer.Ordinal))
            {
                XmlElement property = TaskSequenceDocument.CreateElement("property");
                property.SetAttribute("name", key);
                property.SetAttribute("value", Convert.ToString(properties[key]));
                step.AppendChild(property);
            }
            return step;
        }
    }

    /// <summary>A step that runs a command line: the editor's base of plug-in actions.</summary>
    public class RunCmdLineActionBase
    {
        protected string _name;
        protected string _executableName;

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string ExecutableName
        {
            get { return _executableName; }
        }

        public string Description { get; set; }
        public string ConfigFile { get; set; }
        public string Package { get; set; }
        public string CommandLine { get; set; }
        public string TimeOut { get; set; }

        /// <summary>The step's stored properties: the command line and the package.</summary>
        protected virtual Hashtable GetCustomProperties()
        {
            Hashtable properties = new Hashtable();
            if (!string.IsNullOrEmpty(CommandLine))
                properties.Add("CommandLine", CommandLine);
            if (!string.IsNullOrEmpty(Package))
                properties.Add("Package", Package);
            return properties;
        }

        /// <summary>Reads the step's name and description.</summary>
        protected virtual void FromXMLElement(XmlElement actionElement, TaskSequenceInformation taskInfo)
        {
            _name = actionElement.GetAttribute("name");
            Description = actionElement.GetAttribute("description");
        }

        public XmlElement ToXMLElement(TaskSequenceInformation taskInfo)
        {
            return taskInfo.CreateActionElement(_executableName, _name, Description, GetCustomProperties());
        }
    }

    /// <summary>
    /// The options page of a command line step: package, configuration file, the package's command
    /// line, parameters, the variable that gets the return code and the time-out; it shows the
    /// command line GetCommandLine builds from them.
    /// </summary>
    public class RunCmdLineOptionsBase : UserControl
    {
        readonly TextBox package = new TextBox(), configFile = new TextBox(), packageCommandLine = new TextBox(),
            parameters = new TextBox(), variable = new TextBox(), timeOut = new TextBox(), commandLine = new TextBox();

        public RunCmdLineOptionsBase()
        {
            AbstractEditor = this;
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(6) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            commandLine.ReadOnly = true;
            commandLine.Multiline = true;
            commandLine.Height = 60;
            string[] labels = { "Package:", "Configuration file:", "Package command line:", "Parameters:", "Return code variable:", "Time-out (minutes):", "Command line:" };
            TextBox[] boxes = { package, configFile, packageCommandLine, parameters, variable, timeOut, commandLine };
            for (int i = 0; i < boxes.Length; i++)
            {
                table.Controls.Add(new Label { Text = labels[i], AutoSize = true, Anchor = AnchorStyles.Left }, 0, i);
                boxes[i].Dock = DockStyle.Fill;
                table.Controls.Add(boxes[i], 1, i);
                if (boxes[i] != commandLine)
                    boxes[i].TextChanged += delegate { ShowCommandLine(); };
            }
            Controls.Add(table);
            Size = new Size(520, 250);
        }

        /// <summary>The editor attached to the page.</summary>
        public RunCmdLineOptionsBase AbstractEditor { get; set; }

        public string Package
        {
            get { return package.Text; }
            set { package.Text = value; }
        }

        public string ConfigFile
        {
            get { return configFile.Text; }
            set { configFile.Text = value; }
        }

        public string TimeOut
        {
            get { return timeOut.Text; }
            set { timeOut.Text = value; }
        }

        /// <summary>The package's part of the command line, with a space before it (empty if none).</summary>
        public string PackageCommandLine
        {
            get { return packageCommandLine.Text.Trim().Length == 0 ? string.Empty : " " + packageCommandLine.Text.Trim(); }
        }

        public string CommandLineParameters
        {
            get { return parameters.Text.Trim(); }
        }

        /// <summary>The variable that gets the step's return code, or null.</summary>
        public string GetCurrentVariable()
        {
            return variable.Text.Trim().Length == 0 ? null : variable.Text.Trim();
        }

        public virtual string GetCommandLine()
        {
            return GetDefaultCommandLine() + PackageCommandLine + " " + CommandLineParameters;
        }

        public virtual string GetDefaultCommandLine()
        {
            return string.Empty;
        }

        /// <summary>Shows the command line built from the boxes.</summary>
        public void ShowCommandLine()
        {
            commandLine.Text = GetCommandLine();
        }
    }

    /// <summary>The editor's dialog of a step: name, description and the action's options page.</summary>
    public class ActionDialog : Form
    {
        readonly DialogHandleInformation parent;
        readonly TextBox name = new TextBox(), description = new TextBox();

        public ActionDialog(DialogHandleInformation parent, bool isNew)
        {
            this.parent = parent;
            Type actionType = parent.Action.ActionType;
            Action = (RunCmdLineActionBase)(isNew || parent.ActionElement == null
                ? Activator.CreateInstance(actionType)
                : Activator.CreateInstance(actionType, parent.ActionElement, TaskSequenceInformation.Instance));
            Type[] types = actionType.Assembly.GetTypes();
            Type pageType = types.Where(t => typeof(RunCmdLineOptionsBase).IsAssignableFrom(t) && !t.IsAbstract && !types.Any(d => d.BaseType == t))
                .DefaultIfEmpty(typeof(RunCmdLineOptionsBase)).First();
            OptionsPage = (RunCmdLineOptionsBase)Activator.CreateInstance(pageType);
            OptionsPage.Package = Action.Package;
            OptionsPage.ConfigFile = Action.ConfigFile;
            OptionsPage.TimeOut = Action.TimeOut;
            name.Text = Action.Name;
            description.Text = Action.Description;

            Text = parent.Action.Name + " - " + (isNew ? "New Step" : Action.Name);
            ClientSize = new Size(550, 360);
            Controls.Add(new Label { Text = "Name:", Location = new Point(12, 15), AutoSize = true });
            name.SetBounds(130, 12, 408, 20);
            Controls.Add(name);
            Controls.Add(new Label { Text = "Description:", Location = new Point(12, 41), AutoSize = true });
            description.SetBounds(130, 38, 408, 20);
            Controls.Add(description);
            OptionsPage.Location = new Point(8, 66);
            OptionsPage.Width = 534;
            Controls.Add(OptionsPage);
            Button ok = new Button { Text = "OK", Location = new Point(382, 325) };
            Button cancel = new Button { Text = "Cancel", Location = new Point(463, 325), DialogResult = DialogResult.Cancel };
            ok.Click += delegate { Store(); };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            StartPosition = FormStartPosition.CenterParent;
            Load += delegate { OptionsPage.ShowCommandLine(); };
        }

        /// <summary>The step being edited.</summary>
        public RunCmdLineActionBase Action { get; private set; }

        public RunCmdLineOptionsBase OptionsPage { get; private set; }

        void Store()
        {
            Action.Name = name.Text;
            Action.Description = description.Text;
            Action.Package = OptionsPage.Package;
            Action.ConfigFile = OptionsPage.ConfigFile;
            Action.TimeOut = OptionsPage.TimeOut;
            Action.CommandLine = OptionsPage.GetCommandLine();
            TaskSequenceInformation info = TaskSequenceInformation.Instance;
            if (info != null)
            {
                XmlElement step = Action.ToXMLElement(info);
                if (parent.ActionElement != null && parent.ActionElement.ParentNode != null)
                    parent.ActionElement.ParentNode.ReplaceChild(step, parent.ActionElement);
                else
                    info.TaskSequenceDocument.DocumentElement.AppendChild(step);
                parent.ActionElement = step;
            }
            DialogResult = DialogResult.OK;
        }
    }
}

namespace Microsoft.ConfigurationManagement.DialogFramework
{
    /// <summary>The console's error message box: a message and its details.</summary>
    public static class DialogErrorBox
    {
        public static DialogResult Show(string message, string details)
        {
            return MessageBox.Show(message + Environment.NewLine + Environment.NewLine + details, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

namespace CustomReboot
{
    /// <summary>
    /// The older editor's reboot merge dialog (a plug-in's merge dialog derives from it). The
    /// dialog's merge of a reboot template into a task sequence is the host's and is not rebuilt
    /// here: the 004 dialog's merge constructor does that work for the current pages.
    /// </summary>
    public class RebootMergeDialog : Form
    {
    }
}
