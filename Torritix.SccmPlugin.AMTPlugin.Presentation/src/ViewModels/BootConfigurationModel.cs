/*
 * Boot-configuration view model built on SelectClientsModel with the task's clients. The
 * constructor loads BootPersistence.xml and builds BootDevices from Task.BootOrder. It also
 * subscribes to the task so that a Persistence change raises PersistenceStr. BootOrder gives
 * combo-box items for the enabled devices only. PersistenceStr turns the persistence value into
 * text using the loaded XML. BootDeviceItem pairs an enabled flag and a display name with a
 * device, and only Enabled notifies.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Xml.Linq;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class BootConfigurationModel : SelectClientsModel
    {
        public ConfigureBoot Task { get; private set; }
        public ObservableCollection<BootDeviceItem> BootDevices { get; private set; }
        public XDocument BootPersistenceXML { get; private set; }              
        
        public BootConfigurationModel(ConfigureBoot task, List<SccmSystem> allClients)
            : base(task, allClients, task.Clients)
        {
            this.Task = task;
            // The persistence XML is read once here and reused on every PersistenceStr read.
            this.BootPersistenceXML = ContentHelper.ReadXmlConfig("BootPersistence.xml", ContentHelper.XmlFileLocation.Default);
            this.BootDevices = new ObservableCollection<BootDeviceItem>(PopulateBootDevices());
            // The handler forwards only "Persistence" changes; other task property changes raise
            // nothing on this model.
            task.PropertyChanged += new PropertyChangedEventHandler(task_PropertyChanged);
        }

        void task_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Persistence"))
            {
                OnPropertyChanged("PersistenceStr");
            }
        }

        List<BootDeviceItem> PopulateBootDevices()
        {
            // A BootOrder value of 0 means disabled and is sorted as 10, so disabled devices
            // follow enabled ones; e.g. {A:2, B:0, C:1} gives C, A (enabled) then B (disabled),
            // and because OrderBy is stable disabled devices keep their source order.
            var sortedBootDevices = from bd in Task.BootOrder.OrderBy(bd => (bd.Value == 0 ? 10 : bd.Value))
                                    select new BootDeviceItem
                                                    (
                                                        (bd.Value != 0),
                                                        global::Torritix.SccmPlugin.AMTPlugin.Data.Tasks.Task.GetDescription(bd.Key),
                                                        bd.Key
                                                    );

            var bootDevices = sortedBootDevices.ToList();

            return bootDevices;
        }

        /// <summary>
        /// Each read builds a new list of the enabled devices' descriptions, ordered by their
        /// BootOrder value.
        /// </summary>
        public List<ComboBoxItem> BootOrder
        {
            get
            {
                List<ComboBoxItem> list = (from dev in this.Task.BootOrder
                                           where dev.Value != 0
                                           orderby dev.Value
                                           select global::Torritix.SccmPlugin.AMTPlugin.Data.Tasks.Task.GetDescription(dev.Key))
                                           .ToList()
                                           .ConvertAll(s => new ComboBoxItem() { Content = s });
                return list;
            }
            // Assigned values are discarded; the list always comes from Task.BootOrder.
            set
            {
            }
        }

        public string PersistenceStr
        {
            get
            {
                // The text is computed on every read from the current Task.Persistence, which is
                // why raising PersistenceStr in task_PropertyChanged refreshes bindings.
                return ReportFacade.GetLocalizedValue(Task.Persistence.ToString(), (int)Task.Persistence, BootPersistenceXML);
            }
            set
            {
                //removing binding errors
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }

    public class BootDeviceItem : NotifyPropChanged
    {
        bool _enabled;

        public BootDeviceItem(bool enabled, string name, BootDevice bootDevice)
        {
            // Set through the property, so the constructor also raises an Enabled notification.
            this.Enabled = enabled;
            this.Name = name;
            this.BootDevice = bootDevice;
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; OnPropertyChanged("Enabled"); }
        }
        public string Name { get; set; }
        public BootDevice BootDevice { get; private set; }
    }
}
