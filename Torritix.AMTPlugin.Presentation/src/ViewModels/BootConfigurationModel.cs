/*
 * View model for a boot configuration task. It wraps the ConfigureBoot task, loads
 * BootPersistence.xml once for the localized persistence text, and builds BootDevices from the
 * task's BootOrder map. It re-raises the task's Persistence changes as PersistenceStr so that
 * bound text refreshes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Data.Tasks;
using System.Linq;
using System.Windows.Controls;
using Torritix.AMTPlugin.Presentation.Common;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class BootConfigurationModel : SelectClientsModel
    {
        public BootConfigurationModel(ConfigureBoot task, List<SccmSystem> allClients) : base(task, allClients, task.Clients)
        {
            Task = task;
            BootPersistenceXML = ContentHelper.ReadXmlConfig("BootPersistence.xml", ContentHelper.XmlFileLocation.Default);
            this.BootDevices = new ObservableCollection<BootDeviceItem>(PopulateBootDevices());
            task.PropertyChanged += task_PropertyChanged;
        }

        /// <summary>
        /// Only Persistence is relayed; other task changes raise nothing here.
        /// </summary>
        void task_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Persistence"))
                OnPropertyChanged("PersistenceStr");
        }

        public ConfigureBoot Task { get; private set; }
        public ObservableCollection<BootDeviceItem> BootDevices { get; private set; }

        public XDocument BootPersistenceXML { get; private set; }

        private List<BootDeviceItem> PopulateBootDevices()
        {
            // A BootOrder value of 0 marks a disabled device. The sort key turns 0 into 10, so
            // disabled devices follow enabled positions below 10. For example, {A:2, B:0, C:1}
            // gives C (enabled), A (enabled), B (disabled). OrderBy is stable, so disabled devices
            // keep their map order among themselves.
            List<BootDeviceItem> bootDevices = Task.BootOrder.OrderBy(bd => bd.Value == 0 ? 10 : bd.Value).Select(bd => new BootDeviceItem(bd.Value != 0, Torritix.AMTPlugin.Data.Tasks.Task.GetDescription(bd.Key), bd.Key)).ToList();
            return bootDevices;
        }

        /// <summary>
        /// Built fresh on each read from the enabled devices only, sorted by position. The setter
        /// discards assigned values.
        /// </summary>
        public List<ComboBoxItem> BootOrder
        {
            get
            {
                List<ComboBoxItem> list =
                    Task.BootOrder.Where(bd => bd.Value != 0).OrderBy(bd => bd.Value).Select(
                        bd => Torritix.AMTPlugin.Data.Tasks.Task.GetDescription(bd.Key)).ToList().ConvertAll(
                        s =>
                        new ComboBoxItem
                            {
                                Content = s
                            });
                return list;
            }
            set
            {
                
            }
        }

        /// <summary>
        /// Looks up the enum's name and numeric value in the persistence XML loaded by the
        /// constructor. The setter discards assigned values.
        /// </summary>
        public string PersistenceStr { get { return ReportFacade.GetLocalizedValue(
            Task.Persistence.ToString(), (int) Task.Persistence, BootPersistenceXML); }
            set { } }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}
