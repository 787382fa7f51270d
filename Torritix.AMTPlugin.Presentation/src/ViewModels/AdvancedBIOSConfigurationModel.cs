/*
 * Builds the rows of the BIOS attribute grid by joining an attribute description XML with the
 * attributes already set on a ConfigureBIOS task. The XML comes from a discrete file when it can
 * be read and from the embedded resource otherwise. The constructor picks the source and fills
 * Rows, and SwitchFileSources rebuilds Rows in place when the user changes source. UpdateTask and
 * SelectedAttributes turn each row marked Apply into a BIOSAttribute that carries the Tag of its
 * selected option. DiscreteXML and EnableDiscrete raise notifications through this class's own
 * PropertyChanged event.
 */
namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Linq;
    using Torritix.AMTPlugin.Data.Tasks;
    using Torritix.AMTPlugin.Presentation.Common;
    using Torritix.AMTPlugin.Utils;
    using Torritix.AMTPlugin.Utils.Logging;
    using System.Collections.ObjectModel;
    using Torritix.AMTPlugin.Presentation.ExtensionMethods;
    using System.Windows.Controls;

    public class AdvancedBIOSConfigurationModel : SelectClientsModel
    {
        /// <summary>
        /// Lets SwitchFileSources make the view clear the discrete checkbox when no discrete file
        /// can be read.
        /// </summary>
        public delegate void DisableDiscreteCheckBoxDelegate();

        private bool _discreteXML;
        private bool _enableDiscrete;
        /// <summary>
        /// DiscreteXML is set only when the discrete read succeeds; otherwise it keeps its default
        /// of false.
        /// </summary>
        public AdvancedBIOSConfigurationModel(ConfigureBIOS task, List<SccmSystem> allClients) : base (task, allClients, task.Clients)
        {
            this.EnableDiscrete = false;
            XDocument biosDocumentXML = null;
            if (TryReadDiscrete(out biosDocumentXML))
            {
                this.DiscreteXML = true;
                this.EnableDiscrete = true;
            }
            else
            {
                this.EnableDiscrete = false;
            }            

            // After a failed discrete read, TryReadDiscrete has left biosDocumentXML null, so the
            // embedded copy is loaded here.
            if (!this.DiscreteXML)
            {
                biosDocumentXML = ContentHelper.ReadXmlConfig("BIOSAttributeConfig.xml",
                        ContentHelper.XmlFileLocation.Embedded, ContentHelper.ProjectResourcePath.Configuration);
            }

            // ShapeData returns a deferred query. It runs when the ObservableCollection
            // constructor enumerates it, so a missing XML element throws at that point.
            IEnumerable<BIOSDataGridRow> rowData = ShapeData(task, biosDocumentXML);

            this.Rows = new ObservableCollection<BIOSDataGridRow>(rowData);
            this.Task = task;
        }

        public ObservableCollection<BIOSDataGridRow> Rows { get; set; }

        public ConfigureBIOS Task { get; private set; }

        public bool DiscreteXML
        {
            get { return this._discreteXML; }
            set { this._discreteXML = value; OnPropertyChanged("DiscreteXML"); }
        }

        public bool EnableDiscrete
        {
            get { return this._enableDiscrete; }
            set { this._enableDiscrete = value; OnPropertyChanged("EnableDiscrete"); }
        }

        /// <summary>
        /// Any exception from the read is logged and turned into false with xml set to null. True
        /// means the read returned without throwing.
        /// </summary>
        private static bool TryReadDiscrete(out XDocument xml)
        {
            xml = null;
            bool isDiscrete = false;
            try
            {
                xml = ContentHelper.ReadXmlConfig("BIOSAttributeConfig.xml", 
                    ContentHelper.XmlFileLocation.Discrete, ContentHelper.ProjectResourcePath.Configuration);
                isDiscrete = true;
            }
            catch (Exception e)
            {
                Log.write(LogLevel.NORMAL, "VIEWM-TRD1: Did not find BIOSAttributeConfig.xml " + e.Message);
                xml = null;
            }

            return isDiscrete;
        }

        /// <summary>
        /// Left outer join on attribute name: a row has Apply true when the task holds a matching
        /// attribute. Example: if the XML lists A and B and the task has A=2, then A's row applies
        /// with option "2" selected, and B's row does not apply and selects the option marked
        /// default. Duplicate task names give one row per match. Rows are sorted by category, then
        /// by display name, and the exact category "Password" is left out.
        /// </summary>
        private IEnumerable<BIOSDataGridRow> ShapeData(ConfigureBIOS task, XDocument biosDocumentsXml)
        {
            IEnumerable<BIOSDataGridRow> rows = 
                    from biosAttribute in biosDocumentsXml.Descendants("biosAttribute")
                    join currentAttribute in task.ColBIOSAttributes
                    on biosAttribute.Element("name").Value
                    equals currentAttribute.AttributeName into currentSelection
                    from currentAttribute in currentSelection.DefaultIfEmpty()
                    where biosAttribute.Element("category").Value.Equals("Password") == false
                    orderby biosAttribute.Element("category").Value, DisplayNameOrBiosName(biosAttribute)
                    select new BIOSDataGridRow(
                                currentAttribute != null,
                                biosAttribute.Element("name").Value,
                                biosAttribute.Element("displayName").Value,
                                from value in biosAttribute.Element("possibleValues").Descendants("value")
                                select new ComboBoxItem
                                {
                                    // Content is the text the user sees, while Tag holds the raw
                                    // BIOS value that UpdateTask and SelectedAttributes send back.
                                    Content = value.Element("display").Value,
                                    Tag = value.Element("bios").Value,
                                    IsSelected = CheckSelected(value, currentAttribute)
                                });
            return rows;
        }

        /// <summary>
        /// Switches the file source for discrete / embedded BIOS document xml
        /// </summary>
        /// <param name="discrete">If true, reads from the discrete folder; otherwise, reads from the embedded path</param>
        /// <param name="disableDiscreteCheckbox">A reference to the discrete xml checkbox for the case in
        /// which discrete xml was selected, but the xml file is not actually present</param>
        public void SwitchFileSources(bool discrete, DisableDiscreteCheckBoxDelegate disableDiscreteCheckbox)
        {
            XDocument biosDocumentXml;
            if (discrete)
            {
                // If this read fails, the method returns early and the existing rows stay as they
                // were.
                if (TryReadDiscrete(out biosDocumentXml))
                {
                    this.EnableDiscrete = true;
                }
                else
                {
                    // Disable the checkbox if there is no discrete xml present
                    disableDiscreteCheckbox();
                    this.EnableDiscrete = false;
                    return;
                }
            }
            else
            {
                biosDocumentXml = ContentHelper.ReadXmlConfig("BIOSAttributeConfig.xml",
                    ContentHelper.XmlFileLocation.Embedded, ContentHelper.ProjectResourcePath.Configuration);
            }

            // Rows are rebuilt from the Task's stored attributes rather than from the grid, so
            // grid edits not yet written by UpdateTask are dropped.
            IEnumerable<BIOSDataGridRow> rowData = ShapeData(Task, biosDocumentXml);

            // The same collection instance is kept because the Rows setter raises no change
            // notice; bindings follow the Clear and Add notifications instead.
            this.Rows.Clear();
            foreach(BIOSDataGridRow row in rowData)
            {
                this.Rows.Add(row);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public IEnumerable<BIOSAttribute> SelectedAttributes
        {
            get
            {
                // Sends each option's raw value from Tag, as UpdateTask does.
                // Throws if an applied row has no options, because Options is then null.
                return Rows.Where(row => row.Apply).Select(row =>
                {
                    return new BIOSAttribute(row.BiosAttribute, row.Options[row.SelectedIndex].Tag.ToString());
                });
            }
        }

        /// <summary>
        /// IsEmpty is true only for a self-closing element such as &lt;displayName/&gt;. An element
        /// written as an open and close pair with no text gives an empty Value instead, and the
        /// BIOSDataGridRow constructor handles that case.
        /// </summary>
        private static string DisplayNameOrBiosName(XElement biosAttribute)
        {
            return biosAttribute.Element("displayName").IsEmpty ? biosAttribute.Element("name").Value : biosAttribute.Element("displayName").Value;
        }

        /// <summary>
        /// A configured attribute decides the selection: the option is selected when its bios value
        /// equals the stored value. When there is no configured attribute, the option is selected
        /// only if it has default="true". Example: if the task stores "1", then an option with bios
        /// "1" is selected even when another option is marked default.
        /// </summary>
        private static bool CheckSelected(XElement value, BIOSAttribute biosAttribute)
        {
            if (biosAttribute != null)
            {
                return value.Element("bios").Value.Equals(biosAttribute.AttributeValue);
            }
            else if (value.HasAttributes)
            {
                return value.Attributes().Any(a => a.Name.LocalName.Equals("default") && a.Value.Equals("true"));
            }
            return false;
        }

        public void UpdateTask()
        {
            // This is the same projection as SelectedAttributes, but ToList runs it at once, so
            // the task holds a fixed copy of the current choices.
            Task.ColBIOSAttributes = this.Rows.Where(biosDataGridRow => biosDataGridRow.Apply).Select(biosDataGridRow =>
            {
                return new BIOSAttribute(biosDataGridRow.BiosAttribute, biosDataGridRow.Options[biosDataGridRow.SelectedIndex].Tag.ToString());
            }).ToList();
        }
    }
}
