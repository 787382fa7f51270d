using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Common;
using System.Xml.Linq;
using System.Collections;
using System.ComponentModel;


namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    //View Model for a Task Results
    public class TaskViewModel : BaseTaskViewModel
    {
        public Dictionary<int, string> ResultCodeDictionary { get; private set; }
       
        public ListCollectionView Rows { get; set; }
        public IEnumerable<TaskViewRow> ExportRows { get; private set; }

        public TaskViewModel(Task task, List<SccmSystem> allClients)
            : base(task)
        {
            // Result codes map to display text; every code that appears in a result must have an
            // entry, or TaskResultCode throws.
            XDocument resCodeFile = ContentHelper.ReadXmlConfig("ResultCode.xml", ContentHelper.XmlFileLocation.Default);
            ResultCodeDictionary = ContentHelper.XMLConfigFileToDictionary(resCodeFile);
            ICollection<TaskResults> resultLines = TaskHelper.GetTaskResults(task);
            
            // Try to add detailed information from the CMMS to each result.
            var resultJoinAllClients = from tskResult in resultLines 
                                       join client in allClients 
                                       on tskResult.NetworkAddress equals client.NetworkAddress into leftJoinClients
                                       from joinedEntry in leftJoinClients.DefaultIfEmpty()
                                       select new TaskViewRow(ResultCodeDictionary, tskResult,
                                           joinedEntry == null ? null : joinedEntry.ServiceTag,
                                           joinedEntry == null ? null : joinedEntry.Model,
                                           joinedEntry == null ? null : joinedEntry.OSName);

            // ExportRows stays a deferred query, so each enumeration rebuilds new TaskViewRow
            // objects; the grid list below is a separate materialised copy.
            ExportRows = resultJoinAllClients;

            Rows = new ListCollectionView(ExportRows.ToList());
            // Rows are grouped by the result code text.
            Rows.GroupDescriptions.Add(new PropertyGroupDescription("TaskResultCode"));
        }

        /// <summary>
        /// The titles follow the order of the row properties FQDN through UnavailableBIOSAttrs.
        /// </summary>
        public string[] GetReportColumnTitles()
        {
            string[] names = new string[] { "FQDN", "Service Tag", "Model", "OS and Version", "Result Code", "Description", "Unavailable BIOS Attrs" };
            return names;
        }

    }

    //View Model of Item in Task
    public class TaskViewRow
    {
        private string _unavailableBIOSAttrs;
        private System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.ComboBoxItem> _options;

        private Dictionary<int, string> ResultCodeDictionary { get; set; }

        public TaskViewRow(Dictionary<int, string> resultCodeDictionary, TaskResults taskResults, string serviceTag, string model, string os)
        {
            this.ResultCodeDictionary = resultCodeDictionary;
            this.TaskResult = taskResults;
            this.ServiceTag = serviceTag;
            this.Model = model;
            this.OS = os;
            // The stored delimiter is swapped for commas for display, for example "A" + delimiter
            // + "B" shows as "A,B".
            _unavailableBIOSAttrs = string.IsNullOrEmpty(taskResults.ResultUnavailableAttributes) ? string.Empty : taskResults.ResultUnavailableAttributes.Replace(Data.Storage.Storage.UNSUPPORTED_ATTRIBUTE_DELIMITER, ",");

            // With no unavailable attributes the combo box still gets an empty collection rather
            // than null.
            if (string.IsNullOrEmpty(taskResults.ResultUnavailableAttributes))
            {
                Options = new System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.ComboBoxItem>();
                return;
            }

            // parse the attributes with reference to each delimiter
            var attributes = taskResults.ResultUnavailableAttributes.Split(Data.Storage.Storage.UNSUPPORTED_ATTRIBUTE_DELIMITER.ToCharArray());

            // convert the attributes to combo box items
            var items = from attr in attributes.OrderBy(attr => attr)
                        select new System.Windows.Controls.ComboBoxItem() { Content = attr };

            // create the observable combo box item collection
            Options = new System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.ComboBoxItem>(items);
        }

        //View model property for Task Client Fully Qualified Domain Name.
        public string FQDN
        {
            get { return this.TaskResult.NetworkAddress; }
            // Empty setters let two-way bindings succeed while the values stay read-only.
            set { }
        }

        //View model property for the Task Client Service Tag.
        public string ServiceTag
        {
            get; set;
        }
        //View model property for the Task Client Model.
        public string Model
        {
            get; set;
        }
        //View model property for the Task Client Operating System.
        public string OS
        {
            get; set;
        }
        //View model property for the Task Client result Code as a string.
        public string TaskResultCode
        {
            get { return ResultCodeDictionary[(int)TaskResult.ResultCode]; }
            set { }
        }

        //View model property for the Task Client result Description.
        public string Description
        {
            get { return this.TaskResult.ResultDescription; }
            set { }
        }
        //View model property for the Task Client result unavailable attributes.
        public string UnavailableBIOSAttrs
        {
            get { return _unavailableBIOSAttrs; }
            set { }
        }

        private TaskResults TaskResult { get; set; }

        public TaskResults GetTaskResult()
        {
            return TaskResult;
        }
        public System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.ComboBoxItem> Options { get { return _options; } set { _options = value; } }

    }

}
