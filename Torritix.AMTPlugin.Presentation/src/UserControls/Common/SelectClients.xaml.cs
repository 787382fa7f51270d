/*
 * Lets the user move client systems between an available list and a selected list, filter the
 * available list by one field and a match condition, and pass the chosen clients to the view
 * model. One routed command, told apart by its parameter string ("Add", "AddAll", "Remove" or
 * "RemoveAll"), drives every move. Its can-execute handler enables each variant from the list
 * boxes' item or selection counts. Moves and searches change the view model's AllClients and
 * SelectedClients collections, which the list boxes show. Host screens call Validate or
 * ValidateSingleSelection, then SaveSelectedClients or SaveSingleSelectedClient, to push the
 * result into the view model.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.Properties;
using Torritix.AMTPlugin.Presentation.ScreenOptions;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Microsoft.Win32;

namespace Torritix.AMTPlugin.Presentation.UserControls.Common
{
    /// <summary>
    ///     Interaction logic for SelectClients.xaml
    /// </summary>
    public partial class SelectClients
    {
        // Define custom routedCommands
        public static readonly RoutedCommand ClientSelectionCommand = new RoutedCommand();
        /// <summary>
        /// Main window, kept for showing validation message boxes; the direct cast in the
        /// constructor throws if the application's main window is another type.
        /// </summary>
        private readonly MainWindow win;

        public SelectClients()
        {
            InitializeComponent();
            win = (MainWindow) Application.Current.MainWindow;

            // Registered on this control, so ClientSelectionCommand raised from elements inside it
            // routes to these two handlers.
            CommandBindings.Add(new CommandBinding(ClientSelectionCommand, ClientSelectionExecuted,
                ClientSelectionCanExecute));
            // Setup waits for Loaded so the DataContext is in place; with any DataContext other
            // than SelectClientsModel, the combo boxes are never filled.
            Loaded += SelectClients_Loaded;
        }

        private void SelectClients_Loaded(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as SelectClientsModel;
            if (vm == null)
                return;

            // The third argument of each LoadComboBox call is a value from saved settings, so each
            // combo box is loaded from its XML file along with a stored setting.
            ContentHelper.LoadComboBox(cbSrchParams,
                "ClientSearchParams.xml", Settings.Default.CBoxSelSrchParam);
            ContentHelper.LoadComboBox(cbSelCondition, 
                "SearchConditions.xml", Settings.Default.CBoxSelCond);

            ResetSearchBox();
            Keyboard.Focus(cbSrchParams);
        }

        /// <summary>
        ///     Executes logic when the client selection command is invoked
        /// </summary>
        private void ClientSelectionExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            var vm = DataContext as SelectClientsModel;
            if (vm == null)
                return;
            try
            {
                // IsWorking is raised for the whole move and lowered in finally, so it is cleared
                // even if a move throws.
                App.Instance.IsWorking = true;

                // The defaults mean "Add", so a parameter not named in the switch moves the
                // selected available items. Parameter must be non-null because ToString is called
                // on it.
                var bAvailable = true;
                var selectedOnly = true;
                switch (e.Parameter.ToString())
                {
                    case "AddAll":
                        selectedOnly = false;
                        break;
                    case "Add":
                        selectedOnly = true;
                        break;
                    case "Remove":
                        bAvailable = false;
                        break;
                    case "RemoveAll":
                        bAvailable = false;
                        selectedOnly = false;
                        break;
                }
                // Available-to-selected moves pass false for selectedToAvailable, so they skip the
                // Resolved check that MoveItem applies to moves in the other direction.
                if (bAvailable)
                    //moving from the available to selected
                    MoveListBoxVals(lbAvClients, vm.AllClients, vm.SelectedClients, false, selectedOnly);
                else
                    //moving from the selected to available
                    MoveListBoxVals(lbSelClients, vm.SelectedClients, vm.AllClients, true, selectedOnly);
            }
            finally
            {
                App.Instance.IsWorking = false;
            }
        }

        /// <summary>
        ///     Performs basic validations on the executed command to determine
        ///     whether it should be allowed to execute.
        /// </summary>
        private void ClientSelectionCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // An unrecognised parameter matches no case and leaves CanExecute at its default of
            // false, so the command stays disabled.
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
            }
        }

        private void ResetSearchBox()
        {
            txtSrchStr.Text = string.Empty;
        }

        /// <summary>
        ///     Generic method to Move all the values from one ListBox to the other
        /// </summary>
        private static void MoveListBoxVals(ListBox lbFrom, ObservableCollection<ListBoxOption> from,
                                            ObservableCollection<ListBoxOption> to, bool selectedToAvailable,
                                            bool selectedOnly)
        {
            ListBoxOption selected;

            // All-items mode drains the source from index 0 until it is empty. Each MoveItem call
            // removes the head even when it does not add it to the target, so the loop always
            // ends.
            if (!selectedOnly)
            {
                //if not only selected items then that means all items; 
                while (from.Count > 0)
                {
                    selected = from[0];
                    MoveItem(selectedToAvailable, true, selected, from, to);
                }
            }
            else
            {
                // Selected items are copied to a separate list first, because each removal from
                // the bound source collection changes lbFrom.SelectedItems; the second loop then
                // walks a list the removals do not touch.
                var selectedItems = new List<ListBoxOption>();
                foreach (ListBoxOption item in lbFrom.SelectedItems)
                {
                    selectedItems.Add(item);
                }
                lbFrom.SelectedItems.Clear();
                foreach (var item in selectedItems)
                {
                    MoveItem(selectedToAvailable, false, item, from, to);
                }
            }
        }

        /// <summary>
        /// Removes item from "from" and adds it to "to", except on selected-to-available moves
        /// where the item's SccmSystem has Resolved false. Such an item leaves both lists: moving
        /// three selected items where one is unresolved empties the selected list but adds only two
        /// to AllClients. Info must be an SccmSystem with a non-null Resolved, or the cast and
        /// unboxing throw.
        /// </summary>
        private static void MoveItem(bool selectedToAvailable, bool removeFirstItem, ListBoxOption item, ObservableCollection<ListBoxOption> from, ObservableCollection<ListBoxOption> to)
        {
            var addToList = true;
            if (selectedToAvailable)
            {
                //if trying to add a system from the Selected list back to available, make sure ah
                //address is resolved ... see Userstory#3742
                var sys = item.Info as SccmSystem;
                addToList = (bool)sys.Resolved;
            }

            // removeFirstItem relies on the caller passing from[0] as item, as the all-items loop
            // does; RemoveAt(0) avoids an equality search through the collection.
            if (removeFirstItem)
                from.RemoveAt(0);
            else
                from.Remove(item);

            if (addToList)
                to.Add(item);
        }

        #region ChangeFocus

        private void txtSrchStr_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        private void txtSrchStr_LostFocus(object sender, RoutedEventArgs e)
        {
            EnableSearchButtons(sender, e);
        }

        private void txtSrchStr_KeyUp(object sender, KeyEventArgs e)
        {
            // Re-checks the search buttons after each key release, so they follow the text as it
            // is typed; the EventArgs instance is not read.
            EnableSearchButtons(sender, new System.EventArgs());
        }

        private void EnableSearchButtons(object sender, System.EventArgs e)
        {
            // Both search buttons are enabled only when the trimmed text is non-empty and neither
            // combo box is at index 0, which the code counts as no choice.
            if (txtSrchStr.Text.Trim().Length > 0 && (cbSrchParams.SelectedIndex > 0) &&
                (cbSelCondition.SelectedIndex > 0))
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
            // Despite the button's name, no filter is applied: the criteria go back to index 0,
            // the text is cleared and ResetAllClients is asked to restore the available list.
            cbSrchParams.SelectedIndex = 0;
            cbSelCondition.SelectedIndex = 0;
            ResetSearchBox();

            if (DataContext is SelectClientsModel)
            {
                var vm = DataContext as SelectClientsModel;
                vm.ResetAllClients();
            }
        }

        private void btnSearchWithin_Click(object sender, RoutedEventArgs e)
        {
            // Filters the current AllClients rather than a fresh list, so repeated searches narrow
            // the results step by step.
            if (txtSrchStr.Text.Trim().Length > 0)
            {
                var vm = DataContext as SelectClientsModel;
                if (vm == null)
                    return;

                // Every available item's Info is cast directly to SccmSystem; an item holding any
                // other type throws InvalidCastException here.
                List<SccmSystem> matches = vm.AllClients.Select(sccm => (SccmSystem) sccm.Info).ToList();

                SearchForClients(vm, matches);
            }
        }

        private static bool CompareNoCase(string lhs, string rhs)
        {
            // Case-insensitive comparison using the current culture. string.Compare accepts null,
            // and a null field never equals the non-null search text, so the "is" branches need no
            // null guard.
            return string.Compare(lhs, rhs, true) == 0;
        }

        private void SearchForClients(SelectClientsModel model, List<SccmSystem> matches)
        {
            // The selected value must be an integer string; int.Parse throws FormatException
            // otherwise, and that exception is not caught by the catch below.
            string selParams = cbSrchParams.SelectedValue.ToString();
            int selCondition = int.Parse(cbSelCondition.SelectedValue.ToString());
            // The text is trimmed and upper-cased once. "Contains" upper-cases each field and does
            // a case-sensitive Contains against it, while "starts with" and "ends with" ignore
            // case through CurrentCultureIgnoreCase. Example: field "ab-123" with text "b-1"
            // becomes "AB-123" and "B-1", which matches.
            string sText = txtSrchStr.Text.Trim().ToUpper();

            try
            {
                // A field name or condition number with no case leaves matches unfiltered, so
                // every item is rebuilt unchanged in the list below.
                switch (selParams)
                {
                    case "ServiceTag":
                        switch (selCondition)
                        {
                            case 1: // is
                                // Null fields are replaced with string.Empty in the other
                                // conditions, so a null field can match only an empty search text,
                                // which the button enabling rule does not allow.
                                matches = matches.Where(c => CompareNoCase(c.ServiceTag, sText)).ToList();
                                break;
                            case 2: // contains
                                matches = matches.Where(c => (c.ServiceTag ?? string.Empty).ToUpper().Contains(sText)).ToList();
                                break;
                            case 3: // starts with
                                matches =
                                    matches.Where(
                                        c => (c.ServiceTag ?? string.Empty).StartsWith(sText, System.StringComparison.CurrentCultureIgnoreCase))
                                           .ToList();
                                break;
                            case 4: // ends with
                                matches =
                                    matches.Where(c => (c.ServiceTag ?? string.Empty).EndsWith(sText, System.StringComparison.CurrentCultureIgnoreCase))
                                           .ToList();
                                break;
                        }
                        break;

                    case "OSName":
                        switch (selCondition)
                        {
                            case 1: // is
                                matches = matches.Where(c => CompareNoCase(c.OSName, sText)).ToList();
                                break;
                            case 2: // contains
                                matches = matches.Where(c => (c.OSName ?? string.Empty).ToUpper().Contains(sText)).ToList();
                                break;
                            case 3: // starts with
                                matches =
                                    matches.Where(
                                        c => (c.OSName ?? string.Empty).StartsWith(sText, System.StringComparison.CurrentCultureIgnoreCase))
                                           .ToList();
                                break;
                            case 4: // ends with
                                matches =
                                    matches.Where(
                                        c => (c.OSName ?? string.Empty).EndsWith(sText, System.StringComparison.CurrentCultureIgnoreCase))
                                           .ToList();
                                break;
                        }
                        break;
                    case "HostName":
                        switch (selCondition)
                        {
                            case 1: // is
                                matches = matches.Where(c => CompareNoCase(c.HostName, sText)).ToList();
                                break;
                            case 2: // contains
                                matches = matches.Where(c => (c.HostName ?? string.Empty).ToUpper().Contains(sText)).ToList();
                                break;
                            case 3: // starts with
                                matches =
                                    matches.Where(
                                        c => (c.HostName ?? string.Empty).StartsWith(sText, System.StringComparison.CurrentCultureIgnoreCase))
                                           .ToList();
                                break;
                            case 4: // ends with
                                matches =
                                    matches.Where(
                                        c => (c.HostName ?? string.Empty).EndsWith(sText, System.StringComparison.CurrentCultureIgnoreCase))
                                           .ToList();
                                break;
                        }
                        break;
                    case "DomainName":
                        switch (selCondition)
                        {
                            case 1: // is
                                matches = matches.Where(c => CompareNoCase(c.DomainName, sText)).ToList();
                                break;
                            case 2: // contains
                                matches = matches.Where(c => (c.DomainName ?? string.Empty).ToUpper().Contains(sText)).ToList();
                                break;
                            case 3: // starts with
                                matches =
                                    matches.Where(
                                        c =>
                                        (c.DomainName ?? string.Empty).StartsWith(sText, System.StringComparison.CurrentCultureIgnoreCase))
                                           .ToList();
                                break;
                            case 4: // ends with
                                matches =
                                    matches.Where(
                                        c => (c.DomainName ?? string.Empty).EndsWith(sText, System.StringComparison.CurrentCultureIgnoreCase))
                                           .ToList();
                                break;
                        }
                        break;
                    case "Model":
                        switch (selCondition)
                        {
                            case 1: // is
                                matches = matches.Where(c => CompareNoCase(c.Model, sText)).ToList();
                                break;
                            case 2: // contains
                                matches = matches.Where(c => (c.Model ?? string.Empty).ToUpper().Contains(sText)).ToList();
                                break;
                            case 3: // starts with
                                matches =
                                    matches.Where(
                                        c => (c.Model ?? string.Empty).StartsWith(sText, System.StringComparison.CurrentCultureIgnoreCase))
                                           .ToList();
                                break;
                            case 4: // ends with
                                matches =
                                    matches.Where(
                                        c => (c.Model ?? string.Empty).EndsWith(sText, System.StringComparison.CurrentCultureIgnoreCase))
                                           .ToList();
                                break;
                        }
                        break;
                }
            } catch (System.NullReferenceException ex)
            {
                Business.Utilities.Logger.LogError(ex);
                matches.Clear();
            }
            // New ListBoxOption instances are built with Display and SelectValue both set to the
            // network address, replacing whatever the previous items showed; Info keeps the system
            // for later casts.
            var li = matches.Select(m => new ListBoxOption() { Display = m.NetworkAddress, SelectValue = m.NetworkAddress, Info = m}).ToList();

            // Clearing and then adding one item at a time produces a Reset notification followed
            // by one Add notification per match on the ObservableCollection.
            model.AllClients.Clear();

            li.ForEach(lbo =>
                           {
                               model.AllClients.Add(lbo);
                           });
        }

        //call this method to update the underlying viewModel for PKGCreationModel
        public void SaveSelectedClients()
        {
            if (DataContext is SelectClientsModel)
            {
                var vm = DataContext as SelectClientsModel;
                // Builds one Client per selected item from its network address; an empty selection
                // gives an empty list rather than null.
                ICollection<Client> sysList = (vm.SelectedClients.Select(sccm => new Client(((SccmSystem) sccm.Info).NetworkAddress))).ToList();

                try
                {
                    // A NullReferenceException here, for example when BaseTask is null, is logged
                    // and skipped, and the property notifications below are still raised.
                    vm.BaseTask.Clients = sysList;
                }
                catch (System.NullReferenceException ex)
                {
                    Business.Utilities.Logger.LogError(ex);
                }


                // The three change notifications make bindings re-read ClientCount, DistinctModels
                // and DistinctOS after the client list changes.
                vm.OnPropertyChanged("ClientCount");
                vm.OnPropertyChanged("DistinctModels");
                vm.OnPropertyChanged("DistinctOS");
            }
        }

        //call this method to store the single selected client on the KVM session viewModel
        public void SaveSingleSelectedClient()
        {
            if (DataContext is SelectClientsModel)
            {
                var vm = DataContext as SelectClientsModel;
                // Reads the selection from the available list, not the selected list, which is the
                // same list ValidateSingleSelection checks. Call that method first: with nothing
                // selected, sys is null and the dereference below throws.
                var sys = lbAvClients.SelectedItem as ListBoxOption;

                // Only an EstablishKVMSessionModel receives the client; for any other
                // SelectClientsModel this method does nothing.
                if(vm is EstablishKVMSessionModel)
                {
                    var model = vm as EstablishKVMSessionModel;
                    model.Client = new Client(((SccmSystem)sys.Info).NetworkAddress);
                }
            }
        }

        public bool Validate()
        {
            var retValue = true;
            // validate that a at least one client has been selected
            if (lbSelClients.Items.Count == 0)
            {
                retValue = false;
                win.ShowMessageBox(Properties.Settings.Default.Err_NoSelClients, true, lbAvClients);
            }
            return retValue;
        }

        public bool ValidateSingleSelection()
        {
            // SelectedIndex is -1 when nothing is selected in the available list; the message text
            // is looked up as a window resource, unlike Validate, which reads it from settings.
            if (lbAvClients.SelectedIndex == -1)
            {
                win.ShowMessageBox(win.GetResource("localValSelectOneSystem"), true, lbAvClients);
                return false;
            }
            return true;
        }
    }
}
