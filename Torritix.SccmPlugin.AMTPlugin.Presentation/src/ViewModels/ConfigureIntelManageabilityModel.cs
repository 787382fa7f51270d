/*
 * View model for configuring manageability clients. The base class handles client selection from
 * the task's own clients, while this class exposes the task's desktop and mobile power package
 * choices both as list options and as display names. The task stores each package as an index into
 * static name lists, and its change notifications for those two indexes are raised again under the
 * same names so bindings to the name properties refresh.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ExtensionMethods;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ScreenOptions;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class ConfigureIntelManageabilityModel : SelectClientsModel
    {
        public ConfigureIntelManageabilityModel(ConfigureIntelManageability task, List<Data.Tasks.SccmSystem> allClients) : base(task, allClients, task.Clients)
        {
            Task = task;
            // Each option pairs a package name with its position as text, so a list of three names
            // yields the values "0", "1" and "2", which match the task's stored index.
            DesktopPowerPackages = Data.Tasks.ConfigureIntelManageability.DesktopPowerPackages.Select((s, i) => new ListBoxOption(s, i.ToString())).ToList();
            MobilePowerPackages = Data.Tasks.ConfigureIntelManageability.MobilePowerPackages.Select((s, i) => new ListBoxOption(s, i.ToString())).ToList();
            
            task.PropertyChanged += TaskPropertyChanged;            
        }

        public ConfigureIntelManageability Task { get; private set; }
        public List<ListBoxOption> DesktopPowerPackages { get; private set; }
        public List<ListBoxOption> MobilePowerPackages { get; private set; }

        /// <summary>
        /// Changes to any other task property are not forwarded.
        /// </summary>
        private void TaskPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.In("DesktopPowerPackage", "MobilePowerPackage"))
                OnPropertyChanged(e.PropertyName);
        }
        
        /// <summary>
        /// Maps the stored index back to its name; for example, index 2 gives the third entry of
        /// DesktopPowerPackages.
        /// </summary>
        public string DesktopPowerPackage { get { return ConfigureIntelManageability.DesktopPowerPackages[Task.DesktopPowerPackage]; }  }
        public string MobilePowerPackage { get { return ConfigureIntelManageability.MobilePowerPackages[Task.MobilePowerPackage]; }}
    }
}
