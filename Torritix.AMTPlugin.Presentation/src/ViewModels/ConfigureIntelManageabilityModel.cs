/*
 * View model for the manageability configuration task. It turns the static desktop and mobile
 * power package name lists into ListBoxOption lists, and shows the current package names by
 * indexing those lists with the task's stored values. Task changes to either package property are
 * re-raised under the same name, which matches this model's read-only properties so bindings
 * refresh.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.ExtensionMethods;
using Torritix.AMTPlugin.Presentation.ScreenOptions;
using Torritix.AMTPlugin.Presentation.UserControls.Screens;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class ConfigureIntelManageabilityModel : SelectClientsModel
    {
        public ConfigureIntelManageabilityModel(ConfigureIntelManageability task, List<SccmSystem> allClients)
            : base(task, allClients, task.Clients)
        {
            Task = task;
            // Each name is paired with its zero-based position as a string, so the second entry
            // gets "1". These are the same indices the task stores and the properties below read.
            DesktopPowerPackages = ConfigureIntelManageability.DesktopPowerPackages.Select((s, i) => new ListBoxOption(s, i.ToString())).ToList();
            MobilePowerPackages = ConfigureIntelManageability.MobilePowerPackages.Select((s, i) => new ListBoxOption(s, i.ToString())).ToList();
            task.PropertyChanged += TaskPropertyChanged;
        }

        public ConfigureIntelManageability Task { get; private set; }
        public List<ListBoxOption> DesktopPowerPackages { get; private set; }
        public List<ListBoxOption> MobilePowerPackages { get; private set; }

        void TaskPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other task property changes are not forwarded.
            if (e.PropertyName.In("DesktopPowerPackage", "MobilePowerPackage"))
                OnPropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// No setter exists; a change of selection reaches the view only through the forwarded
        /// notification.
        /// </summary>
        public string DesktopPowerPackage { get { return ConfigureIntelManageability.DesktopPowerPackages[Task.DesktopPowerPackage]; } }
        public string MobilePowerPackage { get { return ConfigureIntelManageability.MobilePowerPackages[Task.MobilePowerPackage]; } }
    }
}
