/*
 * Builds the task result view. It loads ResultCode.xml into a map from result codes to display
 * text and fetches the task's results. Each result is left-joined to the known clients by network
 * address to make one TaskViewRow, which carries the client's service tag, model and OS or nulls.
 * Rows holds a materialized copy grouped by result-code text for display. ExportRows keeps the
 * query for export, and GetReportColumnTitles supplies its headings. TaskViewRow turns the
 * delimited list of unavailable BIOS attributes into comma-separated text and into sorted
 * combo-box items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Data;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Data.Storage;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class TaskViewModel : BaseTaskViewModel
    {
        public Dictionary<int, string> ResultCodeDictionary { get; private set; }
        public ListCollectionView Rows { get; set; }
        public IEnumerable<TaskViewRow> ExportRows { get; private set; }

        public TaskViewModel(global::Torritix.SccmPlugin.AMTPlugin.Data.Tasks.Task task, List<SccmSystem> allClients)
            : base(task)
        {
            XDocument xmlDoc = ContentHelper.ReadXmlConfig("ResultCode.xml", ContentHelper.XmlFileLocation.Default);
            // The same dictionary instance is handed to every row for code lookups.
            ResultCodeDictionary = ContentHelper.XMLConfigFileToDictionary(xmlDoc);

            // client status is optional and will not be available every time
            var results = TaskHelper.GetTaskResults(task);

            // Group join plus DefaultIfEmpty is a left outer join: a result matching no client
            // still yields a row with null details, and a result matching two clients yields two
            // rows.
            var taskResultedClients = from tskResult in results
                                      join client in allClients
                                          on tskResult.NetworkAddress equals client.NetworkAddress into leftJoinClients
                                      from client in leftJoinClients.DefaultIfEmpty()
                                      select new TaskViewRow(ResultCodeDictionary, tskResult,
                                          client == null ? null : client.ServiceTag,
                                          client == null ? null : client.Model,
                                          client == null ? null : client.OSName);

            // ExportRows holds the unevaluated query, so each enumeration reruns the join and
            // creates new TaskViewRow objects apart from those in Rows.
            ExportRows = taskResultedClients;

            Rows = new ListCollectionView(ExportRows.ToList());

            // Grouping is by the dictionary text, not the numeric code, so two codes with the same
            // text share a group.
            Rows.GroupDescriptions.Add(new PropertyGroupDescription("TaskResultCode"));
        }

        public String[] GetReportColumnTitles()
        {
            // The seven titles follow the order of the row properties FQDN, ServiceTag, Model, OS,
            // TaskResultCode, Description and UnavailableBIOSAttrs.
            return new String[] { "FQDN", "Service Tag", "Model", "OS and Version" , "Result Code" , "Description" , "Unavailable BIOS Attrs" };
        }
    }

    public class TaskViewRow
    {
        private Dictionary<int, string> ResultCodeDictionary { get; set; }
        private TaskResults TaskResult { get; set; }
        private string _unavailableBIOSAttrs;
        private System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.ComboBoxItem> _options;

        public TaskViewRow(Dictionary<int, string> resultCodeDictionary, TaskResults taskResults, string serviceTag, string model, string os)
        {
            ResultCodeDictionary = resultCodeDictionary;
            TaskResult = taskResults;

            ServiceTag = serviceTag;
            Model = model;
            OS = os;

            // Null or empty gives an empty string; otherwise each delimiter is replaced by a
            // comma, e.g. "A<delim>B" becomes "A,B".
            _unavailableBIOSAttrs = string.IsNullOrEmpty(taskResults.ResultUnavailableAttributes) ? string.Empty : taskResults.ResultUnavailableAttributes.Replace(Storage.UNSUPPORTED_ATTRIBUTE_DELIMITER, ",");

            // With no attributes, Options is set to an empty collection, so it is never null after
            // construction.
            if(string.IsNullOrEmpty(taskResults.ResultUnavailableAttributes))
            {
                Options = new System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.ComboBoxItem>();
                return;
            }

            // Splitting on ToCharArray splits on each delimiter character separately and keeps any
            // empty entries.
            var attrs = taskResults.ResultUnavailableAttributes.Split(Storage.UNSUPPORTED_ATTRIBUTE_DELIMITER.ToCharArray());

            // Items are sorted by the default string comparer.
            var options = from attr in attrs.OrderBy(attr => attr)
                          select new System.Windows.Controls.ComboBoxItem { Content = attr};

            this.Options = new System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.ComboBoxItem> (options);
        }

        /// <summary>
        /// Setters here discard values; the data always comes from TaskResult.
        /// </summary>
        public string FQDN { get { return TaskResult.NetworkAddress; } set { } }
        public string ServiceTag { get; set; }
        public string Model { get; set; }
        public string OS { get; set; }
        /// <summary>
        /// Every ResultCode must have an entry from ResultCode.xml; otherwise reading this throws
        /// KeyNotFoundException.
        /// </summary>
        public string TaskResultCode { get { return ResultCodeDictionary[(int)TaskResult.ResultCode]; } set { } }
        public string Description { get { return TaskResult.ResultDescription; } set { } }
        public string UnavailableBIOSAttrs { get { return _unavailableBIOSAttrs; } set { } }

        public TaskResults GetTaskResult()
        {
            return TaskResult;
        }

        public System.Collections.ObjectModel.ObservableCollection<System.Windows.Controls.ComboBoxItem> Options
        {
            get
            {
                return _options;
            }
            set
            {
                _options = value;
            }
        }
    }
}
