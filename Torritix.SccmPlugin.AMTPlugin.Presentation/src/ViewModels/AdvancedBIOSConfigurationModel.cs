/*
 * Builds the editable grid of BIOS attribute rows for a ConfigureBIOS task by joining the
 * attribute definitions in BIOSAttributeConfig.xml with the task's saved values. The constructor
 * tries a discrete copy of the file first and falls back to the embedded resource.
 * SwitchFileSources rebuilds the rows in place from either source, and UpdateTask writes the
 * applied rows back into the task.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Xml.Linq;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class AdvancedBIOSConfigurationModel : SelectClientsModel
    {
        private bool _discreteXML;
        private bool _enableDiscrete;

        /// <summary>
        /// DiscreteXML is set to true only here, when the discrete read succeeds, so the embedded
        /// read below runs exactly when that read failed.
        /// </summary>
        public AdvancedBIOSConfigurationModel(ConfigureBIOS task, List<SccmSystem> allClients)
            : base(task, allClients, task.Clients)
        {
            EnableDiscrete = false;
            XDocument biosDocumentsXml;
            if(TryReadDiscrete(out biosDocumentsXml))
            {
                DiscreteXML = true;
                EnableDiscrete = true;
            }
            else
            {
                EnableDiscrete = false;
            }
            if (!DiscreteXML)
                biosDocumentsXml = ContentHelper.ReadXmlConfig(
                "BIOSAttributeConfig.xml",
                ContentHelper.XmlFileLocation.Embedded,
                ContentHelper.ProjectResourcePath.Configuration);

            var rows = ShapeData(task, biosDocumentsXml);
            Rows = new ObservableCollection<BIOSDataGridRow>(rows);
            Task = task;
        }

        /// <summary>
        /// Any exception from the read, such as a missing file, is logged at INFO and becomes a
        /// false result with a null document.
        /// </summary>
        private static bool TryReadDiscrete(out XDocument xml)
        {
            xml = null;
            bool success = false;
            try
            {
                xml = ContentHelper.ReadXmlConfig(
                "BIOSAttributeConfig.xml",
                ContentHelper.XmlFileLocation.Discrete,
                ContentHelper.ProjectResourcePath.Configuration);
                success = true;
            }
            catch (Exception ex)
            {
                Log.write(LogLevel.INFO, "INFO: Did not find BIOSAttributeConfig.xml " + ex.Message);
                xml = null;
            }
            return success;
        }

        private IEnumerable<BIOSDataGridRow> ShapeData(ConfigureBIOS task, XDocument biosDocumentsXml)
        {
            // Left outer join: every biosAttribute element yields a row, with currentSelection
            // null when the task has no attribute of that name, and one row per match when the
            // task has several with the same name. Password attributes are dropped, and rows sort
            // by category, then by display name.
            var rows = from biosAttribute in biosDocumentsXml.Descendants("biosAttribute")
                       join currentSelection in task.ColBIOSAttributes
                           on biosAttribute.Element("name").Value
                           equals currentSelection.AttributeName
                       into currentAttribute
                       from currentSelection in currentAttribute.DefaultIfEmpty()
                       where biosAttribute.Element("category").Value != "Password"
                       orderby (biosAttribute.Element("category").Value) ascending, DisplayNameOrBiosName(biosAttribute) ascending
                       select new BIOSDataGridRow((currentSelection != null), biosAttribute.Element("name").Value,
                                                  biosAttribute.Element("displayName").Value,
                                                  biosAttribute.Element("possibleValues").Descendants("value").Select(value => new ComboBoxItem
                                                                                                                                                                      {
                                                                                                                                                                          // Each option shows its display text, keeps the raw
                                                                                                                                                                          // bios value in Tag for UpdateTask, and is
                                                                                                                                                                          // preselected by CheckSelected.
                                                                                                                                                                          Content = value.Element("display").Value,
                                                                                                                                                                          Tag = value.Element("bios").Value,
                                                                                                                                                                          IsSelected = (CheckSelected(value, currentSelection))
                                                                                                                                                                      }));
            return rows;
        }


        /// <summary>
        /// If discrete is requested and the file cannot be read, the delegate is invoked,
        /// EnableDiscrete becomes false and the current rows stay as they are. Otherwise the rows
        /// are rebuilt from Task.ColBIOSAttributes, so selections not yet saved through UpdateTask
        /// are lost.
        /// </summary>
        public void SwitchFileSources(bool discrete, DisableDiscreteCheckBoxDelegate disableDiscreteCheckbox)
        {
            XDocument bios;
            if (discrete)
            {
                if (TryReadDiscrete(out bios))
                {
                    EnableDiscrete = true;
                }
                else
                {
                    disableDiscreteCheckbox();
                    EnableDiscrete = false;
                    return;
                }
            }
            else
            {
                bios = ContentHelper.ReadXmlConfig(
                "BIOSAttributeConfig.xml",
                ContentHelper.XmlFileLocation.Embedded,
                ContentHelper.ProjectResourcePath.Configuration);
            }
            var rows = ShapeData(Task, bios);
            // Rows raises no change notice of its own, so the bound collection is cleared and
            // refilled in place to let views see the new rows.
            Rows.Clear();
            foreach (var row in rows)
            {
                Rows.Add(row);
            }
        }

        private static string DisplayNameOrBiosName(XElement biosAttribute)
        {
            // Used only for sorting: when the displayName element is empty, the sort uses name
            // instead, while the row itself still gets the displayName value.
            return biosAttribute.Element("displayName").IsEmpty ? biosAttribute.Element("name").Value : biosAttribute.Element("displayName").Value;
        }

        private static bool CheckSelected(XElement value, BIOSAttribute biosAttribute)
        {
            // With no saved attribute, an option is selected when it has default="true". Otherwise
            // it is selected when its bios text equals the saved AttributeValue; for example, a
            // saved value of 2 selects the option whose bios element is 2.
            return (biosAttribute == null) ? (value.HasAttributes && value.Attributes().Any(a => a.Name.LocalName.Equals("default") && a.Value.Equals("true"))) : (value.Element("bios").Value.Equals(biosAttribute.AttributeValue));
        }

        public void UpdateTask()
        {
            // Replaces the task's list with one attribute for each row marked Apply, paired with
            // the bios Tag of the selected option.
            Task.ColBIOSAttributes = Rows.Where(biosDataGridRow => biosDataGridRow.Apply).Select(biosDataGridRow => new BIOSAttribute(biosDataGridRow.BiosAttribute, biosDataGridRow.Options[biosDataGridRow.SelectedIndex].Tag.ToString())).ToList();
        }

        public ObservableCollection<BIOSDataGridRow> Rows { get; set; }

        public ConfigureBIOS Task { get; private set; }

        public bool DiscreteXML { get { return _discreteXML; } set { _discreteXML = value; OnPropertyChanged("DiscreteXML"); } }

        public bool EnableDiscrete { get { return _enableDiscrete; } set { _enableDiscrete = value; OnPropertyChanged("EnableDiscrete"); } }

        /// <summary>
        /// Computed again on each enumeration. Unlike UpdateTask, it pairs each attribute with the
        /// option's display Content instead of its bios Tag.
        /// </summary>
        public IEnumerable<BIOSAttribute> SelectedAttributes { get { return Rows.Where(row => row.Apply).Select(row => new BIOSAttribute(row.BiosAttribute, row.Options[row.SelectedIndex].Content.ToString())); } }

        public delegate void DisableDiscreteCheckBoxDelegate();

    }
}
