/*
 * One row of the boot device list: a display name, the BootDevice it stands for, and an Enabled
 * flag that raises a change notification on every set. Name and BootDevice raise none.
 */
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class BootDeviceItem : NotifyPropChanged
    {
        private bool _enabled;

        public BootDeviceItem(bool enabled, string name, BootDevice bootDevice)
        {
            Enabled = enabled;
            Name = name;
            BootDevice = bootDevice;
        }

        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                OnPropertyChanged("Enabled");
            }
        }

        public string Name { get; set; }

        public BootDevice BootDevice { get; private set; }
    }
}
