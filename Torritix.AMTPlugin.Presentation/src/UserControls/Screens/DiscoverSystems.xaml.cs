/*
 * Code-behind for a screen where the user moves discovered machines between an available list and
 * a selected list. On load the control uses the main window's view model as its DataContext if it
 * is a DiscoverSystemsModel. Four buttons share one routed command, and its parameter string picks
 * add, add all, remove or remove all. The executed handler turns that string into a direction and
 * a scope, then MoveListBoxVals moves the items one at a time through MoveItem. Moving items back
 * to the available list keeps only machines whose DiscoveredSystem is resolved.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Torritix.AMTPlugin.Data;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Presentation.ScreenOptions;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using System.Collections.ObjectModel;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for DiscoverSystems.xaml
    /// </summary>
    public partial class DiscoverSystems : UserControl
    {
        #region Internals

        private MainWindow win;
        /// <summary>
        /// Shared routed command for the four move buttons; the handlers bound in the constructor
        /// read its parameter to tell the buttons apart.
        /// </summary>
        public static readonly RoutedCommand ClientSelectionCommand = new RoutedCommand();

        #endregion

        #region Constructor
        public DiscoverSystems()
        {
            InitializeComponent();
            win = (MainWindow)App.Current.MainWindow;
            // Binding it on this control lets ClientSelectionCanExecute enable each button from
            // the current list counts and selections.
            this.CommandBindings.Add(new CommandBinding(ClientSelectionCommand, ClientSelectionExecuted, ClientSelectionCanExecute));

            btnAddAll.Command = DiscoverSystems.ClientSelectionCommand;
            btnAdd.Command = DiscoverSystems.ClientSelectionCommand;
            btnRemove.Command = DiscoverSystems.ClientSelectionCommand;
            btnRemoveAll.Command = DiscoverSystems.ClientSelectionCommand;

            this.Loaded += DiscoverSystemsLoaded;
        }

        private DiscoverSystemsModel GetViewModel()
        {
            return win.ViewModel as DiscoverSystemsModel;
        }

        void DiscoverSystemsLoaded(object sender, RoutedEventArgs e)
        {
            // DataContext is set only when the window's view model is a DiscoverSystemsModel;
            // otherwise the error is logged and the bindings stay empty.
            DiscoverSystemsModel model = GetViewModel();

            if (model == null)
            {
                Log.write(LogLevel.ERROR, "GUI-DSM1: Invalid model");
                return;
            }
            DataContext = model;
        }
        #endregion
        #region Client Selection Handling

        private void ClientSelectionExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            DiscoverSystemsModel model = (DataContext as DiscoverSystemsModel);
            if (model == null)
                return;
            try
            {
                // IsWorking is reset in the finally block, so it clears even if a move throws.
                App.Instance.IsWorking = true;
                bool selectedToAvailable = true;
                bool selectedOnly = true;

                // Any other parameter keeps both defaults and so behaves like Add.
                switch (e.Parameter.ToString())
                {
                    case "AddAll":
                        selectedOnly = false;
                        selectedToAvailable = true;
                        break;
                    case "Add":
                        selectedToAvailable = true;
                        break;
                    case "Remove":
                        selectedToAvailable = false;
                        break;
                    case "RemoveAll":
                        selectedToAvailable = false;
                        selectedOnly = false;
                        break;
                }
                // MoveListBoxVals takes the reverse sense of this flag: it gets false for Add
                // moves and true when items go from SelectedClients back to DiscoveredMachines.
                if (selectedToAvailable)
                    MoveListBoxVals(
                        lbAvClients,
                        model.DiscoveredMachines,
                        model.SelectedClients,
                        false, selectedOnly);
                else
                    MoveListBoxVals(
                        lbSelClients,
                        model.SelectedClients,
                        model.DiscoveredMachines,
                        true, selectedOnly);
            }
            finally
            {
                App.Instance.IsWorking = false;
            }
        }

        /// <summary>
        /// Moves either every item of from or only the items selected in lbFrom into to;
        /// selectedToAvailable is true when to is the available list.
        /// </summary>
        private static void MoveListBoxVals(
            ListBox lbFrom,
            ObservableCollection<ListBoxOption> from,
            ObservableCollection<ListBoxOption> to,
            bool selectedToAvailable, bool selectedOnly)
        {
            if (!selectedOnly)
            {
                // Each MoveItem call with removeFirstItem true removes from[0], so the list
                // shrinks until it is empty and the loop ends.
                while (from.Count > 0)
                {
                    ListBoxOption item = from[0];
                    MoveItem(selectedToAvailable, true, item, from, to);
                } /* ** while ** */
            }
            else
            {
                // The selected items are copied first, so removing them from the source does not
                // disturb the selection being enumerated.
                List<ListBoxOption> selList = new List<ListBoxOption>();
                foreach (ListBoxOption item in lbFrom.SelectedItems)
                {
                    selList.Add(item);
                }

                foreach (ListBoxOption item in selList)
                {
                    MoveItem(selectedToAvailable, false, item, from, to);
                } /* ** foreach ** */
            }

        } /* ** MoveListBoxVals ** */

        private static void MoveItem(
            bool selectedToAvailable, bool removeFirstItem,
            ListBoxOption item,
            ObservableCollection<ListBoxOption> from,
            ObservableCollection<ListBoxOption> to)
        {
            // When items return to the available list, an item whose DiscoveredSystem is not
            // Resolved is removed from the source but not added, so it leaves both lists; for
            // example, RemoveAll over three machines with one unresolved leaves two in
            // DiscoveredMachines.
            bool addItem = true;
            if (selectedToAvailable)
            {
                DiscoveredSystem ds = item.Info as DiscoveredSystem;
                addItem = ds.Resolved;
            }
            if (removeFirstItem)
                from.RemoveAt(0);
            else from.Remove(item);

            if (addItem)
                to.Add(item);

        } /* ** MoveItem ** */

        private void ClientSelectionCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Parameters outside the four cases leave CanExecute at its default of false.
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
        #endregion
    }
}
