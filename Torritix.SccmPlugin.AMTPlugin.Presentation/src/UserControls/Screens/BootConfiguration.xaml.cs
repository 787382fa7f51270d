/*
 * Code-behind for a boot order page whose data grid lists the model's BootDevices, with enabled
 * (checked) devices kept ahead of disabled ones. The move buttons shift the selected row one
 * place, but only within its own group. Checking or unchecking a box moves the selected row to the
 * boundary between the groups. Validate requires a persistence choice and then writes the task's
 * BootOrder, numbering enabled devices 1, 2, 3… in grid order and giving disabled ones 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for BootConfiguration.xaml
    /// </summary>
    public partial class BootConfiguration : UserControl, IValidatePage
    {
        private MainWindow win;

        public BootConfiguration()
        {
            InitializeComponent();
            win = (MainWindow)System.Windows.Application.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(BootConfiguration_Loaded);

        }

        private void BootConfiguration_Loaded(object sender, RoutedEventArgs e)
        {
            var model = win.ViewModel as BootConfigurationModel;
            if (model == null)
            {
                Log.write(LogLevel.ERROR, "Invalid model in BootConfiguration_Loaded");
                return;
            }
            DataContext = model;
        }

        private void MoveItem_Click(object sender, RoutedEventArgs e)
        {
            Button btn= (Button)sender;
   
            // uiMoveUp moves toward index 0 and the other button toward the end.
            int direction = (btn == uiMoveUp) ? -1 : 1;
            int originalIndex = uiDataGrid.SelectedIndex;

            int destIndex = (originalIndex + direction);
            // Both ends are bounds-checked, e.g. with 4 rows, moving down from index 3 gives 4 and
            // is ignored, as is any move with no selection (-1).
            if (originalIndex >= 0 && destIndex >= 0 && destIndex < uiDataGrid.Items.Count)
            {
                BootConfigurationModel model = win.ViewModel as BootConfigurationModel;
                BootDeviceItem item = model.BootDevices[originalIndex];

                //filter out the move between selected and unselected locations
                if (item.Enabled == model.BootDevices[destIndex].Enabled)
                {
                    model.BootDevices.Move(originalIndex, destIndex);

                    e.Handled = true;
                }
            }
        }

        public bool Validate()
        {
            var model = win.ViewModel as BootConfigurationModel;
            if (model.Task.Persistence == Persistence.NONE)
            {
                win.ShowMessageBox(win.GetResource("localSelectPersistance"), true, radConfig1);
                return false;
            }

            // The dictionary is keyed by BootDevice, so two items with the same device make Add
            // throw.
            IDictionary<BootDevice, int> bootOrderDevices = new Dictionary<BootDevice, int>();

            // Add only the enabled ones
            int num = 1;
            // Enabled devices are numbered in list order, e.g. A (on), B (off), C (on) gives A=1,
            // C=2 and later B=0.
            foreach (BootDeviceItem item in model.BootDevices)
            {
                if (item.Enabled)
                {
                    bootOrderDevices.Add(item.BootDevice, num++);
                }
            }

            // Add the non-enabled ones
            foreach (BootDeviceItem item in model.BootDevices)
            {
                if (!item.Enabled)
                {
                    bootOrderDevices.Add(item.BootDevice, 0);
                }
            }

            model.Task.BootOrder = bootOrderDevices;

            return true;
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var elementSender = sender as FrameworkElement;
            BootDeviceItem dataContext = elementSender.DataContext as BootDeviceItem;

            // The move uses the grid's selected index rather than the sender's row. If the
            // selection lies after the first unchecked row, it is moved to that row, the end of
            // the checked group. When every row is checked, GetFirstUnCheckedItem returns Count
            // and nothing moves.
            int selectedIndex = uiDataGrid.SelectedIndex;
            int firstUnCheckedIndex = GetFirstUnCheckedItem();
            if (selectedIndex > firstUnCheckedIndex)
            {
                var model = win.ViewModel as BootConfigurationModel;
                model.BootDevices.Move(selectedIndex, firstUnCheckedIndex);
            }

            e.Handled = true;
        }

        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            var elementSender = sender as FrameworkElement;
            BootDeviceItem dataContext = elementSender.DataContext as BootDeviceItem;

            // Mirrors CheckBox_Checked: a selection before the last checked row is moved to that
            // row, the start of the unchecked group, and a result of -1 leaves it in place.
            int selectedIndex = uiDataGrid.SelectedIndex;
            int lastCheckedIndex = GetLastCheckedItem();
            if (selectedIndex < lastCheckedIndex)
            {
                var model = win.ViewModel as BootConfigurationModel;
                model.BootDevices.Move(selectedIndex, lastCheckedIndex);
            }

            e.Handled = true;
        }

        /// <summary>
        /// Searches from the end of the grid and returns the highest index whose item is enabled,
        /// or -1 when none is found.
        /// </summary>
        private int GetLastCheckedItem()
        {
            for (int i = uiDataGrid.Items.Count - 1; i != 0; i--)
            {
                BootDeviceItem item = uiDataGrid.Items.GetItemAt(i) as BootDeviceItem;
                if (item.Enabled)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns Items.Count when every item is enabled, which callers treat as past the end.
        /// </summary>
        private int GetFirstUnCheckedItem()
        {
            for (int i = 0; i < uiDataGrid.Items.Count; i++)
            {
                BootDeviceItem item = uiDataGrid.Items.GetItemAt(i) as BootDeviceItem;
                if (!item.Enabled)
                {
                    return i;
                }
            }
            return uiDataGrid.Items.Count;
        }
    }
}
