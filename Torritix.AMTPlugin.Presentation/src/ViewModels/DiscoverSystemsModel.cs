/*
 * View model that finds AMT systems and saves the chosen ones to local storage. A manual scan
 * sweeps a validated IPv4 range; the DNS mode lists computer objects from Active Directory and
 * sweeps the address span they resolve to. Discovery events are posted to the dispatcher captured
 * in the constructor, where they move the progress bar and add systems to a list that updateList
 * rebuilds for display. Saving runs on the UI thread and pumps the dispatcher with DoEvents so the
 * progress bar keeps redrawing. The IDataErrorInfo indexer validates both address fields and turns
 * the Discover command on or off.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using ControlLibrary.MVVM;
using Torritix.AMTPlugin.Data.Settings.Connection;
using Torritix.AMTPlugin.Data.Storage;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Execution.AMTUtils;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.ScreenOptions;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net;
using System.DirectoryServices;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class DiscoverSystemsModel : BaseViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Holds the running discovery; each launch replaces it, and the DiscoveryFinished event
        /// stops it.
        /// </summary>
        private AmtDiscovery discover;
        /// <summary>
        /// Held as text, it changes to "Visible" when discovery launches and nothing in this class
        /// sets it back.
        /// </summary>
        private string _progressVisible = "Hidden";
        /// <summary>
        /// Snapshot of stored systems, loaded only by initAvailable, that isAnExistingSystem checks
        /// against; saving does not refresh it.
        /// </summary>
        public List<DiscoveredSystem> dbClients { get; set; }

        public bool DNS { get; set; }
        /// <summary>
        /// Append is checked before Clear; when neither is set, saving replaces every stored
        /// system.
        /// </summary>
        public bool Append { get; set; }
        public bool Clear { get; set; }

        /// <summary>
        /// Neither this nor ProgressValue raises change notification by itself, so callers call
        /// OnPropertyChanged after setting them.
        /// </summary>
        public string DiscoveryStatus { get; set; }

        public double ProgressValue { get; set; }

        public string ProgressVisible {
            get { return _progressVisible; }
            private set { _progressVisible = value;}
        }

        /// <summary>
        /// Each item's Info holds a DiscoveredSystem that addSystemsDB reads; starting a discovery
        /// clears the collection.
        /// </summary>
        public ObservableCollection<ListBoxOption> SelectedClients { get; private set; }

        /// <summary>
        /// A new instance replaces it when a discovery launches, and event handlers then add to it
        /// on the UI thread.
        /// </summary>
        private List<DiscoveredSystem> _discoveredClients = new List<DiscoveredSystem>();
        public List<DiscoveredSystem> DiscoveredClients {
            get { return _discoveredClients; }
        }

        /// <summary>
        /// Rebuilt in place by updateList, so bindings keep the same collection instance.
        /// </summary>
        private ObservableCollection<ListBoxOption> _discoveredMachines = new ObservableCollection<ListBoxOption>();
        public ObservableCollection<ListBoxOption> DiscoveredMachines {
            get { return _discoveredMachines; }
        }

        /// <summary>
        /// Stores the text and supplies per-field validation through IDataErrorInfo, which the
        /// indexer reads.
        /// </summary>
        private IPAddressText _startIP = new IPAddressText();
        public string StartIP
        {
            get { return _startIP.IPAddress; }
            set
            {
                _startIP.IPAddress = value;
                OnPropertyChanged("StartIP");
            }
        }

        private IPAddressText _endIP = new IPAddressText();
        public string EndIP
        {
            get { return _endIP.IPAddress; }
            set
            {
                _endIP.IPAddress = value;
                OnPropertyChanged("EndIP");
            }
        }

        /// <summary>
        /// Dispatcher of the thread that builds this model, so the model must be built on the UI
        /// thread for discovery callbacks to reach it.
        /// </summary>
        private Dispatcher _dispatcher;

        /// <summary>
        /// The default range is written straight to the backing fields, so no change notification
        /// fires before the view binds.
        /// </summary>
        public DiscoverSystemsModel(bool canCancel)
        {
            CanCancel = canCancel;
            SelectedClients = new ObservableCollection<ListBoxOption>();
            _dispatcher = Dispatcher.CurrentDispatcher;
            _startIP.IPAddress = "192.168.1.10";
            _endIP.IPAddress = "192.168.1.15";
            initAvailable();
            DNS = false;
            Append = true;
        }

        //don't clear available systems, list the stored ones under Available Systems
        private void initAvailable()
        {
            // Each stored system goes into both lists as the same object, so updateList marks
            // every one as existing and shows none with an asterisk.
            var store = new Storage();
            //got all systems from DB
            var dbSys = store.GetDiscoveredSystems();
            _discoveredClients.Clear();
            dbClients = new List<DiscoveredSystem>();
            foreach (var system in dbSys)
            {
                // Provisioned "0" becomes "None" and "1" becomes "TLS"; any other value is kept as
                // it is.
                if (system.Provisioned == "0") {
                    system.Provisioned = "None";
                }
                if (system.Provisioned == "1")
                {
                    system.Provisioned = "TLS";
                }
                _discoveredClients.Add(system);
                dbClients.Add(system);
            }

            updateList();
        }

        public bool CanCancel { get; set; }

        /// <summary>
        /// The setter discards its value, so the button state follows CanCancel alone.
        /// </summary>
        public bool ShowSaveButton
        {
            get { return !CanCancel; }
            set { }
        }

        /// <summary>
        /// This makes the UI thread run so that it can update the progress bar dynamically.
        /// </summary>
        public void DoEvents()
        {

            // Queues ExitFrame at Background priority and then runs a nested message loop until
            // that callback clears Continue. Render and input work, which has higher priority,
            // runs first. This must be called on the dispatcher's own thread.
            var frame = new DispatcherFrame();

            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background,
                                                      new DispatcherOperationCallback(ExitFrame), frame);
            Dispatcher.PushFrame(frame);

        }

        public object ExitFrame(object f)
        {
            ((DispatcherFrame)f).        Continue = false;
            return null;
        }

        /// <summary>
        /// This adds the systems identified during discovery that are selected for inclusion to the database
        /// </summary>
        /// <returns>A boolean whether successful or not</returns>
        public bool addSystemsDB(bool clear)
        {
            Storage store = new Storage();

            // Nothing is cleared before the first system's query succeeds, so a failure on every
            // system leaves the stored table untouched.
            int progress = 0;
            updateProgressBar(SelectedClients.Count, progress);
            // Pumps the dispatcher ten times so the progress bar shows before the blocking loop
            // begins.
            for (int i = 0; i < 10; i++) DoEvents();
            foreach (var sel in SelectedClients)
            {

               
                 
                DiscoveredSystem aSys = (DiscoveredSystem)sel.Info;
                progress++;
                updateProgressBar(SelectedClients.Count, progress);
                try
                {

                                //create connection
                                Storage dataStore = new Storage();
                                Connection connection = dataStore.GetConnection();

                                Log.write(LogLevel.Debug,"VIEWM-ASD1: HostName:" + aSys.HostName.ToString());

                                // The query uses the IP address unless the stored connection has
                                // Tls set, in which case it uses the host name.
                                connection.NetworkAddress = aSys.IpAddress.ToString();
                                if (connection.Tls == true)
                                {
                                    connection.NetworkAddress = aSys.HostName.ToString();
                                }

                                //create client
                                Client client = new Client(aSys.IpAddress.ToString());

                                //create task parameters
                                SystemInfo sinfo = new SystemInfo(client);

                                //create the task object
                                QuerySystemInfo getInfo = new QuerySystemInfo();

                                //execute the task
                                TaskResults results = getInfo.GetSystemInfo(connection, sinfo);
                                // Bad credentials stop the whole save and return false; systems
                                // already saved in this call remain stored.
                                if (results.ResultCode == TaskResultCode.InvalidCredentials) {
                                    // Fixed[PC - 4916]To get Mainwindow instance not Discoversystemview instance.
                                    MainWindow window = (MainWindow)Application.Current.MainWindow;
                                    window.ShowMessageBox("Invalid username/password. Please update account information with valid credentials.");
                                    return false;
                                }
                                for (int i = 0; i < 10; i++)
                                    DoEvents();
                                // After the query, the host name becomes the address that is
                                // stored, looked up and split below.
                                sinfo.NetworkAddress = aSys.HostName.ToString();

                    //BEGIN FIX 02274700     "Inventory Screen - Need to fix retrieve hostnames during discovery"
                                //populate host name and domain name for some potential legacy systems
                                if (string.IsNullOrEmpty(sinfo.HostName) || string.IsNullOrEmpty(sinfo.DomainName)) { 
                                    // Splits at the first dot only: "pc1.corp.local" gives host
                                    // "pc1" and domain "corp.local". A name with no dot gets an
                                    // empty domain.
                                    string[] hostname = sinfo.NetworkAddress.Split(new Char[] { '.' }, 2);
                                    sinfo.DomainName = hostname.Length > 1 ? hostname[1].ToString() : string.Empty;
                                    sinfo.HostName = hostname[0].ToString();
                                }
                    //END FIX 02274700 
                                //good data - store the info into the DB
                                if (clear)
                                {
                                    // Cleared once per call, just before the first system that is
                                    // stored.
                                    store.ClearTorritix_OOBSystems();
                                    clear = false;
                                }
                                // Only adds records; a system already stored under this address is
                                // left unchanged.
                                if (store.GetSystemInfo(sinfo.NetworkAddress.ToString()) == null)
                                {
                                    store.SetSystemInfo(sinfo);//Fix 10/20/2015
                                }

                }
                catch(Exception ex)
                {
                     // A failure on one system is only logged, and the loop moves on to the next
                     // one.
                     Log.write(LogLevel.Debug, "VIEWM-ASD2: Unable to connect to provisioned machine");
                    Log.write(LogLevel.Debug, ex.Message.ToString());
                }

            }

            
            // Returns true whenever the credentials check never fired, even when every system
            // failed.
            return true;
            
        }

        /// <summary>
        /// Example: total 4 and count 1 give ProgressValue 25 with "Saving system 1 / 4"; count 4
        /// gives 100, and "Systems Saved" replaces the counter text.
        /// </summary>
        private void updateProgressBar(double total, double count)
        {
            ProgressValue = (count / total) * 100;
            if (count == 0)
            {
                DiscoveryStatus = "Saving Systems...";
            }
            else
            {
                DiscoveryStatus = "Saving system " + count + " / " + total;
            }
            if (total == count)
            {
                DiscoveryStatus = "Systems Saved";
            }
            OnPropertyChanged("ProgressValue");
            OnPropertyChanged("DiscoveryStatus");

            DoEvents();
        }

        ICommand _discoverCommand;
        public ICommand DiscoverCommand
        {
            get
            {
                // Created on first access; its CanExecute reads the flag that the validation
                // indexer sets.
                return _discoverCommand ??
                    (_discoverCommand = new RelayCommand(param => this.DiscoverExecute(),
                    param => this.CanDiscoverExecute()));
            }
        }

        bool _canDiscoverExecute = true;
        bool CanDiscoverExecute()
        {
            return _canDiscoverExecute;
        }

        void DiscoverExecute()
        {
            if (!DNS)
            {
                bool startAddrNotGreater = true;
                bool tooManyAddrs = true;
                bool octetsPopulated = true;
                bool endspanTo255 = true;
                IPAddress start = IPAddress.Parse(_startIP.IPAddress);
                IPAddress end = IPAddress.Parse(_endIP.IPAddress);
                byte[] startBytes = start.GetAddressBytes();
                byte[] endBytes = end.GetAddressBytes();
                if (startBytes[0] != endBytes[0] || startBytes[1] != endBytes[1] || startBytes[2] != endBytes[2])
                {
                    octetsPopulated = false;
                }
                if (startBytes[3] > endBytes[3])
                {
                    startAddrNotGreater = false;
                }
                if (endBytes[3] - startBytes[3] > 99)
                {
                    tooManyAddrs = false;
                }
                if (endBytes[3] == 255)
                {
                    endspanTo255 = false;
                }
                if (startAddrNotGreater == true && octetsPopulated == true)
                {
                    if (tooManyAddrs == true)
                    {
                        if (endspanTo255 == true)
                        {
                            // A fresh list and an empty selection make the results show only this
                            // run.
                            discover = new AmtDiscovery();
                            _discoveredClients = new List<DiscoveredSystem>();
                            SelectedClients.Clear();
                            // The handler is attached before Start so early events are received.
                            discover.OnDiscoveryEvent += discover_OnDiscoveryEvent;
                            discover.Start(start, end);
                        }
                        else
                        {
                            // Please make sure your IP address range does not end with 255.
                            MainWindow window = (MainWindow)Application.Current.MainWindow;
                            window.ShowMessageBox("Please make sure your IP address range does not end with 255.",true);
                        }
                    }
                    else
                    {
                        // Please make sure there are fewer than 100 IP addresses in your range.
                        MainWindow window = (MainWindow)Application.Current.MainWindow;
                        window.ShowMessageBox("Please make sure there are fewer than 100 IP addresses in your range.",true);
                    }
                }
                else
                {
                    if (octetsPopulated == false)
                    {
                        // Please make sure the first 3 octets of the start IP address and end IP address are the same
                        MainWindow window = (MainWindow)Application.Current.MainWindow;
                        window.ShowMessageBox("Please make sure the first 3 octets of the start IP address and end IP address are the same.",true);
                    }
                    else
                    {
                        if (startAddrNotGreater == false)
                        {
                            // Please make sure the end IP address is greater than the start IP address
                            MainWindow window = (MainWindow)Application.Current.MainWindow;
                            window.ShowMessageBox("Please make sure the end IP address is greater than the start IP address.",true);
                        }
                    }
                }
            }
            else
            {
                // None of the manual range limits apply to this path.
                GetAllEntriesfromDNS();

            }
        }

        /// <summary>
        /// Binds LDAP to the local machine's fully qualified name and lists every computer object.
        /// It turns each one into a name under the local domain, resolves it, and keeps one name
        /// per first resolved address. Discovery then sweeps from the lowest to the highest of
        /// those addresses. Failures in the name lookup and binding before the try block propagate
        /// without being logged here.
        /// </summary>
        private void GetAllEntriesfromDNS()
        {
            string dnsServerName = null;
            DirectoryEntry entry = null;
            
            Log.write(LogLevel.Trace, "VIEWM-GAD1: Start - Get all entries from DNS");

            //Get the local machine's fully qualified host name
            dnsServerName = System.Net.Dns.GetHostEntry(Environment.MachineName).HostName;

            //Get the global DNS domain i.e hosts domain
            String currentDomainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;

            //Get an Active Directory entry
            entry = new DirectoryEntry("LDAP://" + dnsServerName);

            // Clears the list without refreshing the display, so the old entries stay visible
            // until a discovery event calls updateList.
            _discoveredClients.Clear();

            try
            {
                Log.write(LogLevel.Trace, "VIEWM-GAD2: Start Discovery");
                DirectorySearcher search = new DirectorySearcher(entry);

                search.Filter = "(objectClass=computer)";
                // Adds 1000 seconds to a finite client timeout so large directories can return
                // every computer object; the unlimited default is kept.
                if (search.ClientTimeout >= TimeSpan.Zero)
                    search.ClientTimeout = search.ClientTimeout.Add(TimeSpan.FromSeconds(1000));//Fix - 02269919 (to wait longer to capture all systems)• Available Systems window does not display all systems when options selected are: Enter FQDN (Using local DNS) and click Search

                //Get a list of computers from the Active Directory
                SearchResultCollection searchResultCollection = search.FindAll();

                // The results collection stays usable after the searcher is disposed, and the
                // using block releases it.
                search.Dispose();
                SortedList sortedNamesAndAddrs = new System.Collections.SortedList();
                using (searchResultCollection)
                foreach (SearchResult sr in searchResultCollection)
                {
                    //fix: AMTInvR-6 3/26/2014
                    //get rid of first 3 chars of resolved host names   
                    string hostName;
                    // Name holds the relative name, for example "CN=PC1", and dropping three
                    // characters leaves "PC1", which becomes "pc1." plus the domain.
                    using (DirectoryEntry srEntry = sr.GetDirectoryEntry())
                        hostName = srEntry.Name.ToString().Remove(0, 3);
                    //fix 1933208
                    string fqdn = hostName + "." + currentDomainName;
                    fqdn = fqdn.ToLower();

                    // Skips the machine running this search.
                    if (fqdn.ToLower() == dnsServerName.ToLower())
                    {
                        //bypass the dns server
                        Log.write(LogLevel.Debug, "VIEWM-GAD3: Bypassing the host server");
                    }
                    else
                    {
                        try
                        {
                             //fix 1933208
                            IPAddress[] ipaddr = System.Net.Dns.GetHostAddresses(fqdn);

                            Log.write(LogLevel.Debug, "VIEWM-GAD4: IP Address : " + System.Net.Dns.GetHostAddresses(fqdn)[0].ToString() + " Hostname:" + fqdn);
                            
                            //get rid of duplicate ip addresses
                            if (sortedNamesAndAddrs.ContainsKey(ipaddr[0].ToString()) == false)
                            {
                                sortedNamesAndAddrs.Add(ipaddr[0].ToString(), fqdn);
                            }
                        }
                        catch (SocketException)
                        {
                            // Names that fail to resolve raise SocketException and are left out.
                            Log.write(LogLevel.Debug, "VIEWM-GAD5: Skipped Adding System To the List- " + fqdn);
                        }
                    }
                }

                Log.write(LogLevel.Trace, "VIEWM-GAD6: Number of Systems discovered: " + sortedNamesAndAddrs.Count);

                if (sortedNamesAndAddrs.Count > 0)
                {
                    {
                        try
                        {
                            discover = new AmtDiscovery();
                            _discoveredClients = new List<DiscoveredSystem>();
                            SelectedClients.Clear();

                            // Sweeps from the numerically lowest to the highest resolved address,
                            // so it spans every address in between, not only the resolved ones.
                            List<IPAddress> byValue = sortedNamesAndAddrs.Keys.Cast<object>().Select(k => IPAddress.Parse(k.ToString())).OrderBy(a => string.Concat(a.GetAddressBytes().Select(b => b.ToString("D3")))).ToList();
                            IPAddress start = byValue.First();
                            IPAddress end = byValue.Last();

                            discover.OnDiscoveryEvent += discover_OnDiscoveryEvent;
                            discover.Start(start, end);
                        }
                        catch (SocketException ex)
                        {
                            Log.write(LogLevel.Trace,"VIEWM-GAD7: Skipped adding system to the available list - Socket Exception: " + ex.Message);
                        }
                        Log.write(LogLevel.Trace,"VIEWM-GAD8: Discovery Complete");
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs and rethrows, and the finally block still closes the directory entry.
                Log.write(LogLevel.Debug, ex.Message, "VIEWM-GAD9: ");
                throw ex;
            }
            finally
            {
                if (entry != null)
                    entry.Close();
            }
            Log.write(LogLevel.Debug, "VIEWM-GAD10: DNS retrieval of systems complete");
        }


        ICommand _updateSystemsCommand;
        public ICommand UpdateSystemsCommand
        {
            get
            {
                // Created on first access; its CanExecute always returns true, because the flag is
                // never changed.
                return _updateSystemsCommand ??
                    (_updateSystemsCommand = new RelayCommand(param => this.UpdateSystemsExecute(),
                    param => this.CanUpdateSystemsExecute()));
            }
        }

        bool _canUpdateSystemsExecute = true;
        bool CanUpdateSystemsExecute()
        {
            return _canUpdateSystemsExecute;
        }

        /// <summary>
        /// Declining a confirmation returns with nothing changed. Append adds without clearing.
        /// Clear deletes the stored records that match the selection. Otherwise addSystemsDB(true)
        /// wipes the table before storing the first system that succeeds.
        /// </summary>
        void UpdateSystemsExecute()
        {
            // Fixed[PC - 4916]To get Mainwindow instance not Discoversystemview instance.
            MainWindow window = (MainWindow)Application.Current.MainWindow;
            
            if (SelectedClients.Count != 0)
            {
                
                if (Append)
                {
                    if (!window.showYesNoMessageBox("Selected systems will be appended.  Continue?","Confirmation",MessageBoxButton.YesNo,MessageBoxImage.Warning))
                        return;
                    
                    if (addSystemsDB(false))
                    {
                        window.ShowMessageBox("Available systems appended.",true);
                    }
                }
                else if (Clear)
                {
                    if (!window.showYesNoMessageBox("Existing systems will be deleted.  Continue?","Confirmation",MessageBoxButton.YesNo,MessageBoxImage.Warning))
                        return;
                    
                    CleanSystems();
                    // This message shows after CleanSystems no matter what the store did.
                    window.ShowMessageBox("Selected systems deleted.",true);
                }
                else
                {
               
                    if (!window.showYesNoMessageBox("All systems will be replaced with the selected systems.  Continue?","Confirmation",MessageBoxButton.YesNo,MessageBoxImage.Warning))
                       return;
                    
                    if (addSystemsDB(true))
                    {
                        window.ShowMessageBox("Available systems updated.",true);
                    }
                }
            }
            else
            {
                window.ShowMessageBox("You must first select some systems.",true);
            }
        }

        private void CleanSystems()
        {
            List<String> clientList = new List<string>();
            Storage store = new Storage();
            foreach (var sel in SelectedClients)
            {
                // Deletion is keyed by each item's SelectValue.
                clientList.Add(sel.SelectValue.ToString());
            }
            store.CleanTorritix_OOBSystems(clientList);
        }

        /// <summary>
        /// OrderBy on a bool sorts false before true, so systems that are not stored yet come
        /// first, and the stable sort keeps the discovery order within each group. Each item shows
        /// the host name, with an asterisk when the system is not stored, and carries the system as
        /// Info.
        /// </summary>
        public void updateList()
        {
            //list systems that are not stored yet first
            var ordered = DiscoveredClients.OrderBy(client => isAnExistingSystem(client.IpAddress));

            //add asterisk after hostname if the system is not stored yet
            var items = ordered.Select(sccm => new ListBoxOption(isAnExistingSystem(sccm.IpAddress) ? sccm.HostName : sccm.HostName + "*", sccm.HostName, sccm));

            _discoveredMachines.Clear();
            foreach (var item in items)
                _discoveredMachines.Add(item);
        }

        /// <summary>
        /// Matches on the stored systems' IpAddress field and ignores case.
        /// </summary>
        private bool isAnExistingSystem(string fqdn)
        {
            bool result = dbClients.Any(system => string.Equals(system.IpAddress, fqdn, StringComparison.CurrentCultureIgnoreCase));
            return result;
        }

        /// <summary>
        /// Turns discovery event names into progress: 15 at launch (which also shows the bar), 50
        /// at the TCP sweep, and 100 when finished, which also stops the discovery. Other names
        /// leave the values as they are but still notify and pump.
        /// </summary>
        public void updateUI(string message)
        {

            switch (message)
            {

                case "LaunchingDiscovery":
                    _progressVisible = "Visible";
                    OnPropertyChanged("ProgressVisible");
                    ProgressValue = 15;
                    DiscoveryStatus = "Launching Discovery";
                    break;

                case "StartingTcpSweep":
                    ProgressValue = 50;
                    DiscoveryStatus = "Starting TCP Sweep";
                    break;

                case "DiscoveryFinished":
                    ProgressValue = 100;
                    DiscoveryStatus = "Discovery Finished";
                    discover.Stop();
                    break;
            }
            OnPropertyChanged("ProgressValue");
            OnPropertyChanged("DiscoveryStatus");
            DoEvents();
        }

        /// <summary>
        /// Every event posts a progress update. Only computers with AmtRev above 0 are added, with
        /// the version built as AmtRev.AmtRevMin, so 6 and 2 give "6.2". Errors are logged instead
        /// of thrown.
        /// </summary>
        private void discover_OnDiscoveryEvent(AmtDiscovery amtDiscovery, System.Net.IPEndPoint ep,
                                                AmtDiscovery.AmtDiscoveryEvent e,
                                                AmtDiscovery.AmtDiscoveredComputer computer)
        {
           
            try
            {
                _dispatcher.BeginInvoke((Action)(() => { updateUI(e.ToString()); }));

                if (computer != null && computer.AmtRev.CompareTo(0) > 0)
                {

                    DiscoveredSystem sys = new DiscoveredSystem(
                        computer.Hostname.ToString(),
                        computer.AmtRev.ToString() + '.' + computer.AmtRevMin.ToString(),
                        computer.Hostname.ToString(),
                        computer.State.ToString());

                    // This list is changed on the UI thread, where updateList also reads it.
                    _dispatcher.BeginInvoke((Action)(() => { _discoveredClients.Add(sys); updateList(); }));
                }
            }
            catch (Exception ex)
            {
                Log.write(LogLevel.Debug, "VIEWM-DOE1: Discovery event not handled: " + ex.Message);
            }
        }

        public string Error
        {
            // Always empty; errors are reported per property only.
            get { return string.Empty; }
        }

        /// <summary>
        /// Each validation query resets and then sets whether Discover can run, from the state
        /// of both addresses.
        /// </summary>
        public string this[string propertyName]
        {
            get
            {
                string result = string.Empty;
                // The gate depends only on the two address fields, including when DNS is selected.
                // Example: a valid StartIP with an invalid EndIP disables Discover even while
                // StartIP is the field being checked.
                _canDiscoverExecute = true;

                switch (propertyName)
                {
                    case "StartIP":
                        result = ((IDataErrorInfo)_startIP)[propertyName];
                        break;

                    case "EndIP":
                        result = ((IDataErrorInfo)_endIP)[propertyName];
                        break;

                }

                _canDiscoverExecute = string.IsNullOrEmpty(((IDataErrorInfo)_startIP)["StartIP"])
                    && string.IsNullOrEmpty(((IDataErrorInfo)_endIP)["EndIP"]);

                // Names other than StartIP and EndIP return empty, but they still recompute the
                // gate.
                return result;
            }
        }

    }
}
