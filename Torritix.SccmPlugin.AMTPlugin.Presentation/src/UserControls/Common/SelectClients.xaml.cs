/*
 * Code-behind for a WPF control where the user moves clients between an available list
 * (vm.AllClients) and a selected list (vm.SelectedClients), filters the available list, and writes
 * the choice back to the view model. One routed command, whose string parameter names the move,
 * drives MoveListBoxVals, which calls MoveItem to take each item out of one collection and put it
 * in the other. The search handlers filter AllClients on a chosen field and match kind, then
 * refill that same collection. SaveSelectedClients, SaveSingleSelectedClient and the two Validate
 * methods are public, and the Validate methods report errors through the cached main window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torritix.SccmPlugin.AMTPlugin.Business.Utilities;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Properties;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ScreenOptions;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common
{
    /// <summary>
    /// Interaction logic for SelectClients.xaml
    /// </summary>
    public partial class SelectClients
    {
        /// <summary>
        /// One static command shared by every instance; its parameter ("AddAll", "Add", "Remove" or
        /// "RemoveAll") picks the move, and any other text enables nothing, since CanExecute starts
        /// out false.
        /// </summary>
        public static readonly RoutedCommand ClientSelectionCommand = new RoutedCommand();

        /// <summary>
        /// Cached main window, used only by the Validate methods to show messages.
        /// </summary>
        private MainWindow win;

        public SelectClients()
        {
            InitializeComponent();

            // The cast throws InvalidCastException if the application's main window is not a
            // MainWindow, so the control can only be built inside that window.
            win = (MainWindow)Application.Current.MainWindow;

            // Binding the command on the control itself lets command sources inside it reach these
            // handlers.
            CommandBindings.Add(new CommandBinding(ClientSelectionCommand, ClientSelectionExecuted, ClientSelectionCanExecute));
            // Combo loading waits for Loaded because DataContext is not yet available in the
            // constructor; WPF can raise Loaded again when the control re-enters the visual tree,
            // which repeats this setup and clears the search text.
            Loaded += SelectClients_Loaded;
        }

        private void SelectClients_Loaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as SelectClientsModel;

            // Without a SelectClientsModel the combo boxes are never loaded.
            if (vm == null)
                return;

            ContentHelper.LoadComboBox(cbSrchParams, "ClientSearchParams.xml", Settings.Default.CBoxSelSrchParam);
            ContentHelper.LoadComboBox(cbSelCondition, "SearchConditions.xml", Settings.Default.CBoxSelCond);

            ResetSearchBox();
            Keyboard.Focus(cbSrchParams);
        }

        private void ClientSelectionExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var vm = DataContext as SelectClientsModel;

            if (vm == null)
                return;

            try
            {
                // The busy flag is cleared in the finally block, so a failed move cannot leave the
                // application marked as working.
                App.Instance.IsWorking = true;

                var availableToSelected = true;
                var selectedOnly = true;

                // The parameter must not be null, because ToString is called on it. Any
                // unrecognised text keeps both defaults and so acts like "Add".
                switch (e.Parameter.ToString())
                {
                    case "AddAll":
                        selectedOnly = false;
                        break;
                    case "Add":
                        selectedOnly = true;
                        break;
                    case "Remove":
                        availableToSelected = false;
                        break;
                    case "RemoveAll":
                        availableToSelected = false;
                        selectedOnly = false;
                        break;
                    default:
                        break;
                }

                // Example: "Remove" sets availableToSelected false and leaves selectedOnly true,
                // so the highlighted items in lbSelClients go back to AllClients, subject to
                // MoveItem's resolved check.
                if (availableToSelected)
                    MoveListBoxVals(lbAvClients, vm.AllClients, vm.SelectedClients, false, selectedOnly);
                else
                    MoveListBoxVals(lbSelClients, vm.SelectedClients, vm.AllClients, true, selectedOnly);
            }
            finally
            {
                App.Instance.IsWorking = false;
            }
        }

        private void ClientSelectionCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Button enablement follows list state: the "All" moves need at least one item in
            // their source list, and the single moves need at least one highlighted item there.
            switch (e.Parameter.ToString())
            {
                case "AddAll":
                    e.CanExecute = lbAvClients.Items.Count > 0;
                    break;
                case "Add":
                    e.CanExecute = lbAvClients.SelectedItems.Count > 0;
                    break;
                case "Remove":
                    e.CanExecute = lbSelClients.SelectedItems.Count > 0;
                    break;
                case "RemoveAll":
                    e.CanExecute = lbSelClients.Items.Count > 0;
                    break;
                default:
                    break;
            }
        }

        private void ResetSearchBox()
        {
            txtSrchStr.Text = string.Empty;
        }

        /// <summary>
        /// lbFrom must be the list box that shows the from collection, because its SelectedItems
        /// decide what moves when selectedOnly is true.
        /// </summary>
        private static void MoveListBoxVals(ListBox lbFrom, IList<ListBoxOption> from, IList<ListBoxOption> to, bool selectedToAvailable, bool selectedOnly)
        {
            if (!selectedOnly)
            {
                // The loop always takes index 0 and ends only because MoveItem removes that item
                // from the source every time, even when it does not add it to the target.
                while (from.Count > 0)
                {
                    var item = from[0];
                    MoveItem(selectedToAvailable, true, item, from, to);
                }
            }
            else
            {
                // The highlighted items are copied before anything is removed, because removing
                // items from the bound source can change SelectedItems while it is being
                // enumerated.
                var tempList = new List<ListBoxOption>();

                foreach (ListBoxOption item in lbFrom.SelectedItems)
                {
                    tempList.Add(item);
                }

                lbFrom.SelectedItems.Clear();

                foreach (var item in tempList)
                {
                    MoveItem(selectedToAvailable, false, item, from, to);
                }
            }
        }

        /// <summary>
        /// Moving from selected back to available keeps an item only if its SccmSystem is Resolved,
        /// so unresolved systems vanish from both lists. Info must be an SccmSystem in that
        /// direction, or the null cast result throws on Resolved.
        /// </summary>
        private static void MoveItem(bool selectedToAvailable, bool removeFirstItem, ListBoxOption item, IList<ListBoxOption> from, IList<ListBoxOption> to)
        {
            var addItem = true;

            if (selectedToAvailable)
            {
                var sys = item.Info as SccmSystem;
                addItem = sys.Resolved;
            }

            // In whole-list mode the item is always from[0], so RemoveAt(0) drops the same entry
            // without searching; otherwise Remove deletes the first equal entry.
            if (removeFirstItem)
                from.RemoveAt(0);
            else
                from.Remove(item);

            if (addItem)
                to.Add(item);
        }

        private void txtSrchStr_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Losing focus and each key release both re-check the search buttons.
        /// </summary>
        private void txtSrchStr_LostFocus(object sender, RoutedEventArgs e)
        {
            EnableSearchButtons(sender, e);
        }

        private void txtSrchStr_KeyUp(object sender, KeyEventArgs e)
        {
            // EnableSearchButtons ignores its arguments, so a plain EventArgs is enough.
            EnableSearchButtons(sender, new EventArgs());
        }

        private void EnableSearchButtons(object sender, EventArgs e)
        {
            // Index 0 counts as no choice. Both buttons need non-blank text plus a real choice in
            // both combos; text of only spaces trims to empty and disables them.
            if ((txtSrchStr.Text.Trim().Length > 0) && (cbSrchParams.SelectedIndex > 0) && (cbSelCondition.SelectedIndex > 0))
            {
                btnSearchWithin.IsEnabled = true;
                btnNewSearch.IsEnabled = true;
            }
            else
            {
                btnSearchWithin.IsEnabled = false;
                btnNewSearch.IsEnabled = false;
            }
        }

        private void btnNewSearch_Click(object sender, RoutedEventArgs e)
        {
            // Resets both combos and the text, then asks the model to restore the full client
            // list.
            cbSrchParams.SelectedIndex = 0;
            cbSelCondition.SelectedIndex = 0;
            ResetSearchBox();

            if (DataContext is SelectClientsModel)
            {
                var model = DataContext as SelectClientsModel;
                model.ResetAllClients();
            }
        }

        /// <summary>
        /// The search runs on the current AllClients, so repeated searches narrow the list further
        /// until New Search restores it.
        /// </summary>
        private void btnSearchWithin_Click(object sender, RoutedEventArgs e)
        {
            if (txtSrchStr.Text.Trim().Length > 0)
            {
                var model = DataContext as SelectClientsModel;

                if (model == null)
                    return;

                var param = cbSrchParams.SelectedValue.ToString();
                // The condition value must parse as an integer, or int.Parse throws
                // FormatException. 1 is an exact match, 2 contains, 3 starts with and 4 ends with;
                // any other number, like any unlisted field name, keeps every client.
                var matchKind = int.Parse(cbSelCondition.SelectedValue.ToString());
                // Upper-casing the text matters for the Contains cases, which compare ordinally
                // against the upper-cased field; example: "dell" becomes "DELL" and matches a
                // model "Dell Inc" through "DELL INC". The other cases already ignore case.
                var searchText = txtSrchStr.Text.Trim().ToUpper();

                // Every Info must be an SccmSystem, or the cast throws InvalidCastException; a
                // null Info passes the cast and later fails inside a filter.
                List<SccmSystem> matches = model.AllClients.Select(sccm => (SccmSystem) sccm.Info).ToList();

                try
                {
                    switch (param)
                    {
                        case "ServiceTag":
                            switch (matchKind)
                            {
                                case 1:
                                    // A null field never equals the search text, and because the
                                    // trimmed text is never empty, null fields replaced by ""
                                    // never match in cases 2 to 4 either.
                                    matches = matches.Where(c => CompareNoCase(c.ServiceTag, searchText)).ToList();
                                    break;
                                case 2:
                                    matches = matches.Where(c => (c.ServiceTag ?? string.Empty).ToUpper().Contains(searchText)).ToList();
                                    break;
                                case 3:
                                    matches = matches.Where(c => (c.ServiceTag ?? string.Empty).StartsWith(searchText, StringComparison.CurrentCultureIgnoreCase)).ToList();
                                    break;
                                case 4:
                                    matches = matches.Where(c => (c.ServiceTag ?? string.Empty).EndsWith(searchText, StringComparison.CurrentCultureIgnoreCase)).ToList();
                                    break;
                            }
                            break;
                        case "OSName":
                            switch (matchKind)
                            {
                                case 1:
                                    matches = matches.Where(c => CompareNoCase(c.OSName, searchText)).ToList();
                                    break;
                                case 2:
                                    matches = matches.Where(c => (c.OSName ?? string.Empty).ToUpper().Contains(searchText)).ToList();
                                    break;
                                case 3:
                                    matches = matches.Where(c => (c.OSName ?? string.Empty).StartsWith(searchText, StringComparison.CurrentCultureIgnoreCase)).ToList();
                                    break;
                                case 4:
                                    matches = matches.Where(c => (c.OSName ?? string.Empty).EndsWith(searchText, StringComparison.CurrentCultureIgnoreCase)).ToList();
                                    break;
                            }
                            break;
                        case "HostName":
                            switch (matchKind)
                            {
                                case 1:
                                    matches = matches.Where(c => CompareNoCase(c.HostName, searchText)).ToList();
                                    break;
                                case 2:
                                    matches = matches.Where(c => (c.HostName ?? string.Empty).ToUpper().Contains(searchText)).ToList();

                                    break;
                                case 3:
                                    matches = matches.Where(c => (c.HostName ?? string.Empty).StartsWith(searchText, StringComparison.CurrentCultureIgnoreCase)).ToList();
                                    break;
                                case 4:
                                    matches = matches.Where(c => (c.HostName ?? string.Empty).EndsWith(searchText, StringComparison.CurrentCultureIgnoreCase)).ToList();
                                    break;
                            }
                            break;
                        case "DomainName":
                            switch (matchKind)
                            {
                                case 1:
                                    matches = matches.Where(c => CompareNoCase(c.DomainName, searchText)).ToList();
                                    break;
                                case 2:
                                    matches = matches.Where(c => (c.DomainName ?? string.Empty).ToUpper().Contains(searchText)).ToList();
                                    break;
                                case 3:
                                    matches = matches.Where(c => (c.DomainName ?? string.Empty).StartsWith(searchText, StringComparison.CurrentCultureIgnoreCase)).ToList();
                                    break;
                                case 4:
                                    matches = matches.Where(c => (c.DomainName ?? string.Empty).EndsWith(searchText, StringComparison.CurrentCultureIgnoreCase)).ToList();
                                    break;
                            }
                            break;
                        case "Model":
                            switch (matchKind)
                            {
                                case 1:
                                    matches = matches.Where(c => CompareNoCase(c.Model, searchText)).ToList();
                                    break;
                                case 2:
                                    matches = matches.Where(c => (c.Model ?? string.Empty).ToUpper().Contains(searchText)).ToList();
                                    break;
                                case 3:
                                    matches = matches.Where(c => (c.Model ?? string.Empty).StartsWith(searchText, StringComparison.CurrentCultureIgnoreCase)).ToList();
                                    break;
                                case 4:
                                    matches = matches.Where(c => (c.Model ?? string.Empty).EndsWith(searchText, StringComparison.CurrentCultureIgnoreCase)).ToList();
                                    break;
                            }
                            break;
                    }
                }
                catch (NullReferenceException ne)
                {
                    // A NullReferenceException during filtering is logged and empties the result,
                    // so the available list ends up empty.
                    Logger.LogError(ne);
                    matches.Clear();
                }

                //Convert back to ListBoxOption.
                var sccms = matches.Select(m => new ListBoxOption { Display = m.NetworkAddress, SelectValue = m.NetworkAddress, Info = m }).ToList();

                // The existing collection is cleared and refilled instead of being replaced, so
                // the same collection instance is kept. Each match gets a new ListBoxOption that
                // shows and holds its NetworkAddress.
                model.AllClients.Clear();
                sccms.ForEach(lbo => model.AllClients.Add(lbo));
            }
        }

        private static bool CompareNoCase(string lhs, string rhs)
        {
            // Uses the current culture and ignores case; a null value on only one side never
            // compares equal.
            return String.Compare(lhs, rhs, StringComparison.CurrentCultureIgnoreCase) == 0;
        }

        /// <summary>
        /// Copies the selected list into BaseTask.Clients as Client objects built from network
        /// addresses, then raises change notifications for the three properties named below. It
        /// does nothing unless DataContext is a SelectClientsModel.
        /// </summary>
        public void SaveSelectedClients()
        {
            if (DataContext is SelectClientsModel)
            {
                var vm = DataContext as SelectClientsModel;
                ICollection<Client> clients = vm.SelectedClients.Select(sccm => new Client(((SccmSystem)sccm.Info).NetworkAddress)).ToList();
                vm.BaseTask.Clients = clients;
                vm.OnPropertyChanged("ClientCount");
                vm.OnPropertyChanged("DistinctModels");
                vm.OnPropertyChanged("DistinctOS");
            }
        }

        /// <summary>
        /// Takes the single highlighted available item and sets it as the Client only when the
        /// model is an EstablishKVMSessionModel. ValidateSingleSelection should pass first, because
        /// a null SelectedItem makes the cast throw.
        /// </summary>
        public void SaveSingleSelectedClient()
        {
            if (DataContext is SelectClientsModel)
            {
                var vm = DataContext as SelectClientsModel;
                var sccm = lbAvClients.SelectedItem as ListBoxOption;

                var kvmModel = vm as EstablishKVMSessionModel;
                if (kvmModel != null)
                {
                    kvmModel.Client = new Client(((SccmSystem) sccm.Info).NetworkAddress);
                }
            }
        }

        /// <summary>
        /// Returns false and shows the no-selection error when the selected list is empty, passing
        /// the available list box to ShowMessageBox.
        /// </summary>
        public bool Validate()
        {
            var rc = true;
            if (lbSelClients.Items.Count == 0)
            {
                rc = false;
                win.ShowMessageBox(Settings.Default.Err_NoSelClients, true, lbAvClients);
            }

            return rc;
        }

        /// <summary>
        /// A SelectedIndex of -1 means nothing is highlighted in the available list.
        /// </summary>
        public bool ValidateSingleSelection()
        {
            if (lbAvClients.SelectedIndex == -1)
            {
                win.ShowMessageBox(win.GetResource("localValSelectOneSystem"), true, lbAvClients);
                return false;
            }

            return true;
        }
    }
}
