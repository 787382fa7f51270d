// Stand-in for the Configuration Manager console's dialog and task sequence editor page bases. The
// console (here: the example host or a test) sets what it hands to a page or dialog through the
// settable members, calls Initialize() on dialogs, shows them and reads back what they asked for.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.ConfigurationManagement.ManagementProvider;

namespace Microsoft.ConfigurationManagement.AdminConsole
{
    /// <summary>What the console hands to a page: the connection and the object being edited.</summary>
    public class SmsPageData
    {
        public SmsPageData(ConnectionManagerBase connectionManager, IResultObject propertyManager)
        {
            ConnectionManager = connectionManager;
            PropertyManager = propertyManager;
        }

        public ConnectionManagerBase ConnectionManager { get; private set; }

        /// <summary>The object the page edits (a task sequence step in the editor).</summary>
        public IResultObject PropertyManager { get; private set; }

        /// <summary>The task sequence editor the page is opened in, or null outside it.</summary>
        public TaskSequenceEditor.TaskSequenceEditorDialog RootDialog { get; set; }

        /// <summary>The step's node in that editor, or null.</summary>
        public TaskSequenceEditor.TaskSequenceNode ParentNode { get; set; }
    }

    public class SmsFormData
    {
    }

    public enum PropertyDataUpdateAction
    {
        RefreshResultObject
    }

    public class SmsDialogBase : Form
    {
    }

    /// <summary>A console dialog: the console sets its connection and selection, then calls Initialize().</summary>
    public class SmsCustomDialog : SmsDialogBase
    {
        readonly List<KeyValuePair<IResultObject, PropertyDataUpdateAction>> refreshes = new List<KeyValuePair<IResultObject, PropertyDataUpdateAction>>();

        public ConnectionManagerBase ConnectionManager { get; set; }

        /// <summary>The console node the dialog was opened on, or null.</summary>
        public IResultObject SelectedObject { get; set; }

        public SmsPageData PageData { get; set; }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }

        /// <summary>Called by the console after it has set the connection and selection.</summary>
        public virtual void Initialize()
        {
            if (ConnectionManager == null && PageData != null)
                ConnectionManager = PageData.ConnectionManager;
        }

        /// <summary>The refreshes the dialog asked the console for (null: the current node).</summary>
        public IList<KeyValuePair<IResultObject, PropertyDataUpdateAction>> RefreshRequests
        {
            get { return refreshes.AsReadOnly(); }
        }

        /// <summary>Raised when the dialog tells the console to apply its refreshes.</summary>
        public event EventHandler UpdateInvoked;

        public void AddRefreshResultObject(IResultObject resultObject, PropertyDataUpdateAction action)
        {
            refreshes.Add(new KeyValuePair<IResultObject, PropertyDataUpdateAction>(resultObject, action));
        }

        public void InvokeUpdateDelegate()
        {
            if (UpdateInvoked != null)
                UpdateInvoked(this, EventArgs.Empty);
        }
    }
}

namespace Microsoft.ConfigurationManagement.AdminConsole.AdminService
{
    /// <summary>Holds the namespace, which the code imports without using a type of it.</summary>
    static class NamespaceHolder
    {
    }
}

// More namespaces that the pages import without using a type of them.
namespace Microsoft.ConfigurationManagement.AdminConsole.AppManFoundation { static class NamespaceHolder { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.Administration { static class NamespaceHolder { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.Application.Controls { static class NamespaceHolder { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.Collections { static class NamespaceHolder { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.Configuration { static class NamespaceHolder { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.DialogFramework { static class NamespaceHolder { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.Dialogs { static class NamespaceHolder { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.Dialogs.Wizard { static class NamespaceHolder { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.Reporting { static class NamespaceHolder { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor.Dialogs { static class NamespaceHolder { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.Wizard { static class NamespaceHolder { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.Wizard.Controls { static class NamespaceHolder { } }
namespace Microsoft.ConfigurationManagement.AdminConsole.WqlQueryEngine { static class NamespaceHolder { } }
namespace Microsoft.ConfigurationManagement.DialogFramework { static class NamespaceHolder { } }
namespace Microsoft.ConfigurationManagement.ManagementProvider.Internal { static class NamespaceHolder { } }
namespace AdminUI.XmlEditor { static class NamespaceHolder { } }

namespace Microsoft.ConfigurationManagement.AdminConsole.TaskSequenceEditor
{
    /// <summary>
    /// A step's page in the task sequence editor. PropertyManager is the step; the editor calls
    /// ApplyChanges when the user presses OK or Apply and reads the dirty flag.
    /// </summary>
    public class SmsOsdEditorPageControl : UserControl
    {
        public SmsOsdEditorPageControl()
        {
        }

        public SmsOsdEditorPageControl(SmsPageData pageData)
        {
            PageData = pageData;
            if (pageData != null)
            {
                PropertyManager = pageData.PropertyManager;
                RootDialog = pageData.RootDialog;
                ParentNode = pageData.ParentNode;
            }
        }

        public SmsPageData PageData { get; private set; }

        public IResultObject PropertyManager { get; private set; }

        /// <summary>The editor the page is opened in (null outside it).</summary>
        public TaskSequenceEditorDialog RootDialog { get; private set; }

        /// <summary>The node of the edited step in the editor's tree (null outside it).</summary>
        public TaskSequenceNode ParentNode { get; private set; }

        public bool Initialized { get; set; }

        public bool Dirty { get; private set; }

        public void SetDirtyFlag(bool dirty)
        {
            Dirty = dirty;
        }

        /// <summary>The editor's OK/Apply. False with an error control keeps the dialog open.</summary>
        public bool Apply(out Control errorControl, out bool showError)
        {
            return ApplyChanges(out errorControl, out showError);
        }

        protected virtual bool ApplyChanges(out Control errorControl, out bool showError)
        {
            errorControl = null;
            showError = false;
            Dirty = false;
            return true;
        }
    }

    /// <summary>The options page beside a step's page.</summary>
    public class TaskSequenceOptionControl : UserControl
    {
        public TaskSequenceOptionControl()
        {
        }

        public TaskSequenceOptionControl(SmsPageData pageData)
        {
            PageData = pageData;
        }

        public SmsPageData PageData { get; private set; }

        public string Title
        {
            get { return Text; }
            set { Text = value; }
        }
    }

    /// <summary>
    /// The task sequence editor window, opened on a task sequence package: its title is
    /// "&lt;package name&gt; Task Sequence Editor" and it edits the package's sequence as a task
    /// sequence object (steps and groups, see IntegrationKitUtilities.CreateTaskSequenceFromXml).
    /// </summary>
    public class TaskSequenceEditorDialog : Form
    {
        readonly List<int> invalidReferenceNodes = new List<int>();
        int lastNodeId;

        public TaskSequenceEditorDialog(IResultObject taskSequencePackage)
        {
            TaskSequencePackage = taskSequencePackage;
            System.Xml.XmlDocument sequence = new System.Xml.XmlDocument();
            sequence.LoadXml(taskSequencePackage["Sequence"].StringValue);
            TaskSequence = Microsoft.ConfigurationManagement.IntegrationDevelopmentKit.IntegrationKitUtilities.CreateTaskSequenceFromXml(
                (Microsoft.ConfigurationManagement.ManagementProvider.WqlQueryEngine.WqlConnectionManager)taskSequencePackage.ConnectionManager, sequence);
            Text = taskSequencePackage["Name"].StringValue + " Task Sequence Editor";
        }

        public IResultObject TaskSequencePackage { get; private set; }

        /// <summary>The sequence being edited.</summary>
        public IResultObject TaskSequence { get; private set; }

        /// <summary>The nodes whose steps refer to a missing package (pages remove theirs when fixed).</summary>
        public List<int> AllInvalidReferenceNodes { get { return invalidReferenceNodes; } }

        /// <summary>Adds a new step at the end of the sequence, as the editor's Add menu does.</summary>
        public TaskSequenceNode AddStep(IResultObject step)
        {
            List<IResultObject> steps = TaskSequence.GetArrayItems("Steps");
            steps.Add(step);
            TaskSequence.SetArrayItems("Steps", steps);
            return new TaskSequenceNode(++lastNodeId, step);
        }
    }

    /// <summary>A step's node in the editor's tree.</summary>
    public class TaskSequenceNode
    {
        public TaskSequenceNode(int nodeId, IResultObject step)
        {
            NodeId = nodeId;
            Step = step;
        }

        public int NodeId { get; private set; }
        public IResultObject Step { get; private set; }
    }
}
