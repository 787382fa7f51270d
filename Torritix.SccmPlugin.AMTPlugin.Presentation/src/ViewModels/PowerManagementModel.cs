/*
 * View model for a power-management task: it loads the selectable power commands from an XML
 * options file, puts a placeholder entry at index 0, and exposes the task's current command as
 * display text. Changes to the task's PowerCommand are re-raised under the same name, so bindings
 * on PowerCommand refresh.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;

using Torritix.SccmPlugin.AMTPlugin.Presentation.ScreenOptions;
using System.ComponentModel;
using System.Windows.Media;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Properties;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class PowerManagementModel : SelectClientsModel
    {
        private const string PowerCommandProperty = "PowerCommand";

        public PowerManagementModel(ManagePower task, List<SccmSystem> allClients)
            : base(task, allClients, task.Clients)
        {
            this.Task = task;

            XDocument xmlDoc = ContentHelper.ReadXmlConfig("PowerCommandOptions.xml", ContentHelper.XmlFileLocation.Default);
            this.PowerCommands = ContentHelper.OptionsFromXML(xmlDoc);

            // Index 0 is the placeholder, so a PowerCommand whose numeric value is 0 displays this
            // text.
            PowerCommands.Insert(0, new ListBoxOption { Display = Settings.Default.CBoxSel, 
                Foreground = Brushes.Silver });
            
            this.Task.PropertyChanged += new PropertyChangedEventHandler(TaskPropertyChanged);
        }


        //support for combobox animation
        private void TaskPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(PowerCommandProperty))
                this.OnPropertyChanged(PowerCommandProperty);
        }

        #region properties


        public ManagePower Task { get; private set; }


        public List<ListBoxOption> PowerCommands { get; set; }
        public string PowerCommand
        {
            get
            {
                // The enum's numeric value is used directly as the list index.
                return PowerCommands[(int)this.Task.PowerCommand].Display;
            }
            set { }
        }
        #endregion
    }
}
