/*
 * Shows a ManagePower task's power command to the view as display text taken from an options list
 * loaded from PowerCommandOptions.xml. It also passes on the task's PowerCommand change
 * notifications as its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Media;
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.Converters;
using Torritix.AMTPlugin.Presentation.ScreenOptions;
using System.Xml.Linq;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class PowerManagementModel : SelectClientsModel
    {
        const string PowerCommandProperty = "PowerCommand";


        public PowerManagementModel(ManagePower task, List<SccmSystem> allClients)
            : base(task, allClients, task.Clients)
        {
            Task = task;
           
            // internal data
            XDocument document = ContentHelper.ReadXmlConfig("PowerCommandOptions.xml", ContentHelper.XmlFileLocation.Default);
            this.PowerCommands = ContentHelper.OptionsFromXML(document);
            // A placeholder entry goes in at index 0, which moves every XML option up by one.
            PowerCommands.Insert(0,
                                 new ListBoxOption
                                 {
                                     Display = Properties.Settings.Default.CBoxSel,
                                     Foreground = System.Windows.Media.Brushes.Silver 
                                 });
            Task.PropertyChanged += TaskPropertyChanged;
        }

        void TaskPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals(PowerCommandProperty))
            {
                OnPropertyChanged(PowerCommandProperty);
            }
        }

        public ManagePower Task { get; private set; }

        public List<ListBoxOption> PowerCommands { get; set; }
        public string PowerCommand { get{ 
            // The task's PowerCommand value is cast to an index into PowerCommands, so 0 gives the
            // placeholder and 1 gives the first XML option; the setter ignores any value given.
            return PowerCommands[(int)Task.PowerCommand].Display;} set{} }


    }


}
