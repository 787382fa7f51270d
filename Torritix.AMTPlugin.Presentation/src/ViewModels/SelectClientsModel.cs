/*
 * Builds two list box collections for choosing clients, both matched by network address.
 * SelectedClients comes from the task's chosen clients, and AllClients holds the discovered SCCM
 * systems not already chosen. A chosen client with no matching system gets an SccmSystem built
 * from its address, split into host and domain. ResetAllClients refills AllClients from the
 * current selection. DistinctModels and DistinctOS group the selected entries into sorted
 * ComboBoxItems.
 */
using System.Collections.Generic;
using Torritix.AMTPlugin.Data.Tasks;
using System.Collections.ObjectModel;
using Torritix.AMTPlugin.Presentation.ScreenOptions;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using Torritix.AMTPlugin.Utils.Matching;
using System;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class SelectClientsModel : ScheduleTaskModel
    {
        public SelectClientsModel(
            Task task,
            List<SccmSystem> sccmClients,
            ICollection<Client> selectedClients
            ) : base(task)
        {
            this.SccmClients = sccmClients;
            this.SelectionMode = SelectionMode.Extended;
            this.MultipleSelection = Visibility.Visible;

            // A null selection is treated as empty, so every SCCM system lands in AllClients.
            selectedClients = selectedClients == null ? new List<Client>() : selectedClients;

            // Add all the selected clients to the ListBox

            Dictionary<string, SccmSystem> allClientsDictionary = sccmClients.ToDictionary(c => c.NetworkAddress);

            // The address dictionary built above needs unique network addresses among sccmClients,
            // and a duplicate makes ToDictionary throw. Each selected entry shows its address and
            // carries the matching system, or one built by ResolveSccmSystem.
            var selectedClientList = selectedClients.Select(sc =>
                                                new ListBoxOption(
                                                    sc.NetworkAddress,
                                                    sc.NetworkAddress,
                                                    ResolveSccmSystem(allClientsDictionary, sc)
                                                    )
                                                );
            SelectedClients = new ObservableCollection<ListBoxOption>(selectedClientList);

            // A set of selected addresses lets the filter below test each SCCM system in constant
            // time.
            HashSet<string> selectedClientsHash = new HashSet<string>(selectedClients.Select(sc => sc.NetworkAddress));

            // For example, systems A, B and C with B selected give AllClients A and C. The match
            // is an exact, case-sensitive string comparison.
            var availableClients = sccmClients.Where(sccm => !selectedClientsHash.Contains(sccm.NetworkAddress)).Select(sccm => new ListBoxOption(sccm.NetworkAddress, sccm.NetworkAddress, sccm));

            this.AllClients = new ObservableCollection<ListBoxOption>(availableClients);
        }

        public System.Windows.Controls.SelectionMode SelectionMode { get; set; }

        public Visibility MultipleSelection { get; set; }

        /// <summary>
        /// This method attempts to resolve the sccm system via the allClientsDictionary. If that fails, we create a SccmSystem on the fly
        /// </summary>
        /// <param name="allClientsDictionary"></param>
        /// <param name="client"></param>
        /// <returns></returns>
        private SccmSystem ResolveSccmSystem(Dictionary<string, SccmSystem> allClientsDictionary, Client client)
        {
            SccmSystem resolved;
            // Returns the known system when the address matches. Otherwise it builds one from the
            // split address, passing false as the third argument.
            if (!allClientsDictionary.TryGetValue(client.NetworkAddress, out resolved))
            {
                String host;
                String domain;
                SplitNetworkAddress(client, out host, out domain);
                resolved = new SccmSystem(host, domain, false);
            }
            return resolved;
        }

        /// <summary>
        /// This method will attempt to take the client and split the inputs into more discrete portions.
        /// For example if client="server.example.com", then 
        /// domain <- "example.com"
        /// host <- "server"
        /// </summary>
        /// <param name="client"></param>
        /// <param name="host"></param>
        /// <param name="domain"></param>
        private void SplitNetworkAddress(Client client, out String host, out String domain)
        {
            // An IP address is kept whole as the host, because its dots are not name separators,
            // and the domain is empty.
            if (IPAddressMatch.IsIPAddress(client.NetworkAddress))
            {
                domain = "";
                host = client.NetworkAddress;
                return;
            }

            // non ip address'
            int firstDotIndex = client.NetworkAddress.IndexOf('.');
            // A name with no dot becomes the host, with an empty domain.
            if (-1 == firstDotIndex)
            {
                // no splits found
                domain = "";
                host = client.NetworkAddress;
                return;
            }

            // contains at least 1 split
            host = client.NetworkAddress.Substring(0, firstDotIndex);
            // Splits at the first dot only, so "a.b.c" gives host "a" and domain "b.c", and "a."
            // gives an empty domain.
            domain = client.NetworkAddress.Substring(firstDotIndex + 1);
        }

        /// <summary>
        /// Resets the available client list to all of the sccm clients available to discover, 
        /// minus the ones already selected
        /// </summary>
        public void ResetAllClients()
        {
            // Reads each selected entry's address from the SccmSystem in Info, so every entry must
            // carry one.
            HashSet<string> selectedClientNames = new HashSet<string>(SelectedClients.Select(sc => ((SccmSystem)sc.Info).NetworkAddress));
            var availableClients = SccmClients.Where(c => !selectedClientNames.Contains(c.NetworkAddress)).Select(c => new ListBoxOption(c.NetworkAddress, c.NetworkAddress, c));

            // The collection is cleared and refilled rather than replaced, because the AllClients
            // property raises no change notification and bound controls follow it only through
            // collection events.
            AllClients.Clear();
            foreach (ListBoxOption client in availableClients)
            {
                AllClients.Add(client);
            }
        }

        public List<SccmSystem> SccmClients { get; private set; }
        public ObservableCollection<ListBoxOption> AllClients { get; private set; }
        public ObservableCollection<ListBoxOption> SelectedClients { get; private set; }
        public int ClientCount
        {
            get
            {
                // Counts the task's own clients rather than SelectedClients, and a null list
                // counts as 0.
                if (this.BaseTask.Clients == null)
                {
                    return 0;
                }
                return this.BaseTask.Clients.Count;
            }
        }

        public IEnumerable<ComboBoxItem> DistinctModels
        {
            // Groups the selected entries by their system's Model and returns one ComboBoxItem per
            // distinct value in ascending order, so models X, Y and X give items X and Y. Every
            // read builds new items.
            get
            {
                // Sort the models
                return from models in
                           (from clients in SelectedClients
                            group clients by ((SccmSystem)clients.Info).Model)
                       orderby models.Key
                       select new ComboBoxItem { Content = models.Key };
            }
        }

        // Select all the operating systems from the system
        public IEnumerable<ComboBoxItem> DistinctOS
        {
            // Uses the same grouping as DistinctModels, keyed by OSName.
            get
            {
                return from opsys in
                           (from clients in SelectedClients
                            group clients by ((SccmSystem)clients.Info).OSName)
                       orderby opsys.Key
                       select new ComboBoxItem { Content = opsys.Key };
            }
        }
    }
}
