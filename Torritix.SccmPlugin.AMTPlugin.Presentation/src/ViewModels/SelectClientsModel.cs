/*
 * Holds the client picker shared by task screens, which is two observable lists of ListBoxOption
 * built from the known SCCM systems. The constructor puts the task's clients into SelectedClients
 * and every other known system into AllClients, so an address sits in only one list at build time.
 * A selected client with no matching SCCM system gets an SccmSystem built from its own address.
 * ResetAllClients rebuilds AllClients from the current selection, and the distinct model and OS
 * lists are read from SelectedClients on each access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ScreenOptions;
using System.Collections.ObjectModel;
using Torritix.SccmPlugin.AMTPlugin.Utils.Matching;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class SelectClientsModel : ScheduleTaskModel
    {
        public SelectClientsModel(Task task, List<SccmSystem> sccmClients, ICollection<Client> selectedClients)
            : base(task)
        {
            SccmClients = sccmClients;
            SelectionMode = SelectionMode.Extended;
            MultipleSelection = System.Windows.Visibility.Visible;
            
            // A null selection is treated as empty, so every known system lands in AllClients.
            var clients = selectedClients ?? new List<Client>();

            // Keyed by NetworkAddress. A duplicate address in sccmClients makes ToDictionary
            // throw, so addresses must be unique.
            var allClientsDictionary = sccmClients.ToDictionary(c => c.NetworkAddress);
            // Selected options keep the task's client order. Their Info is the matching SccmSystem
            // or a synthetic one from ResolveSccmSystem.
            var selectedEnumerable = clients.Select(sc => new ListBoxOption(sc.NetworkAddress, sc.NetworkAddress, ResolveSccmSystem(allClientsDictionary, sc)));
            SelectedClients = new ObservableCollection<ListBoxOption>(selectedEnumerable);

            var selectedClientsHash = new HashSet<string>(clients.Select(sc => sc.NetworkAddress));
            // Filtering through the hash set keeps sccmClients' order and leaves out anything
            // already selected.
            var systemEnumberable =
                from sccm in sccmClients
                where !selectedClientsHash.Contains(sccm.NetworkAddress)
                select
                    new ListBoxOption(sccm.NetworkAddress, sccm.NetworkAddress, sccm);
            AllClients = new ObservableCollection<ListBoxOption>(systemEnumberable);
        }

        public SelectionMode SelectionMode { get; set; }
        public System.Windows.Visibility MultipleSelection { get; set; }

        /// <summary>
        /// For an address not known to SCCM, this builds a new SccmSystem from the split host and
        /// domain, with false as the third argument.
        /// </summary>
        private SccmSystem ResolveSccmSystem(Dictionary<string, SccmSystem> allClientsDictionary, Client client)
        {
            SccmSystem sccmSystem;
            if (!allClientsDictionary.TryGetValue(client.NetworkAddress, out sccmSystem))
            {
                string host;
                string domain;
                SplitNetworkAddress(client, out host, out domain);
                sccmSystem = new SccmSystem(host, domain, false);
            }
            return sccmSystem;
        }

        private void SplitNetworkAddress(Client client, out string host, out string domain)
        {
            // The IP test comes first because an IPv4 address contains dots and would otherwise be
            // split at the first one.
            if (IPAddressMatch.IsIPAddress(client.NetworkAddress))
            {
                domain = "";
                host = client.NetworkAddress;
                return;
            }
            
            var index = client.NetworkAddress.IndexOf('.');
            if (-1 == index)
            {
                domain = "";
                host = client.NetworkAddress;
                return;
            }
            
            // The split is at the first dot only, e.g. "alpha.beta.gamma" gives host "alpha" and
            // domain "beta.gamma".
            host = client.NetworkAddress.Substring(0, index);
            domain = client.NetworkAddress.Substring(index + 1);
        }

        public void ResetAllClients()
        {
            // Every selected option's Info must be an SccmSystem or the cast throws. The
            // constructor's options all satisfy this.
            var selected = new HashSet<string>(SelectedClients.Select(sc=>((SccmSystem)sc.Info).NetworkAddress));
            var allClients = 
                from c in SccmClients
                where !selected.Contains(c.NetworkAddress)
                select new ListBoxOption(c.NetworkAddress, c.NetworkAddress, c);
            // The collection is cleared and refilled in place, not replaced, so views bound to
            // AllClients keep the same instance and receive change notifications.
            AllClients.Clear();
            foreach (var client in allClients)
            {
                AllClients.Add(client);
            }
        }

        public List<SccmSystem> SccmClients { get; private set; }

        public ObservableCollection<ListBoxOption> AllClients { get; private set; }
        public ObservableCollection<ListBoxOption> SelectedClients { get; private set; }

        /// <summary>
        /// This counts the task's stored Clients, not SelectedClients, so it can differ while the
        /// user is still editing the selection. A null list counts as 0.
        /// </summary>
        public int ClientCount
        {
            get
            {
                if (BaseTask.Clients == null)
                {
                    return 0;
                }
                return BaseTask.Clients.Count;
            }
        }

        /// <summary>
        /// Groups the selected systems by Model and sorts the keys, giving one ComboBoxItem per
        /// distinct value. The query runs again and builds new items on every get.
        /// </summary>
        public IEnumerable<ComboBoxItem> DistinctModels
        {
            get
            {
                return
                    from models in (from clients in SelectedClients group clients by ((SccmSystem) clients.Info).Model).OrderBy
                        (models => models.Key)
                    select new ComboBoxItem {Content = models.Key};
            }
        }

        /// <summary>
        /// Works the same way as DistinctModels, but groups by OSName.
        /// </summary>
        public IEnumerable<ComboBoxItem> DistinctOS
        {
            get
            {
                return
                    from opsys in (from clients in SelectedClients group clients by ((SccmSystem) clients.Info).OSName).OrderBy
                        (opsys => opsys.Key)
                    select new ComboBoxItem {Content = opsys.Key};
            }
        }
    }
}
