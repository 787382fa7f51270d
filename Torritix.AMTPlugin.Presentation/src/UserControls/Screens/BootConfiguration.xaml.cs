using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Data.Tasks;
using ControlLibrary.Controls.BasicControls;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for BootConfiguration.xaml
    /// </summary>
    public partial class BootConfiguration : UserControl, Common.IValidatePage 
    {
        #region Private members

        /// <summary>
        /// Main window captured once at construction; the handlers below read the current view
        /// model from it rather than caching the model.
        /// </summary>
        MainWindow win;

        #endregion

        #region BootConfiguration Constructor 

        /// <summary>
        /// Nothing is bound here; the DataContext is assigned only when the control is loaded.
        /// </summary>
        public BootConfiguration()
        {
            InitializeComponent();
            this.win = (MainWindow)App.Current.MainWindow;
            this.Loaded += new RoutedEventHandler(BootConfiguration_Loaded);

        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Loaded event Handler for the Boot Configiguration screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BootConfiguration_Loaded(object sender, RoutedEventArgs e)
        {
            // Any other view model leaves the DataContext unset, so the grid shows no boot
            // devices.
            var model = win.ViewModel as BootConfigurationModel;
            if (model == null)
            {
                Log.write(LogLevel.ERROR, "GUI-BCL1: Invalid model");
                return;
            }

            DataContext = model;
        }
        
        /// <summary>
        /// Raised when move up or down button is clicked. Moves the selected item to its
        /// position by up or down by one.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MoveItem_Click(object sender, RoutedEventArgs e)
        {
            Torritix_Button src = (Torritix_Button)sender;
            // Any button other than uiMoveUp moves the row down by one.
            int step = (src == uiMoveUp) ? -1 : 1;
            int curIndex = uiDataGrid.SelectedIndex;
            int newIndex = curIndex + step;

            // Moves that would leave the list are ignored, e.g. moving up from row 0 gives -1 and
            // does nothing.
            if (curIndex >= 0 && newIndex >= 0 && newIndex < uiDataGrid.Items.Count)
            {
                // Check if current item and prev/next items have the same Enabled value.
                // We allow dragging only if they are the same.
                // We don't want enable the item if user moves it below a disabled item
                // similarly we don't want to disable the item is it was enabled and got
                // moved above a disabled item
                var model = win.ViewModel as BootConfigurationModel;
                // A move is allowed only between rows with the same Enabled value, so enabled
                // devices stay above disabled ones.
                var curItemEnabled = model.BootDevices[curIndex].Enabled;
                if (curItemEnabled == model.BootDevices[newIndex].Enabled)
                {
                    model.BootDevices.Move(curIndex, newIndex); 
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// After user to clicks on validate button, the Task is validated in this function.
        /// </summary>
        /// <returns></returns>
        public bool Validate()
        {
            var model = win.ViewModel as BootConfigurationModel;
            // A persistence choice is required before the boot order is written; the message box
            // focuses radConfig1.
            if (model.Task.Persistence == Persistence.NONE)
            {
                win.ShowMessageBox(win.GetResource("localSelectPersistance"), true, radConfig1);
                return false;
            }

            // Enabled devices get 1, 2, 3 in grid order; disabled devices all get 0. E.g. [A on, B
            // off, C on] gives A=1, C=2, B=0.
            var bootOrder = new Dictionary<BootDevice, int>();
            int bootIndex = 1;
            foreach (var x in model.BootDevices)
            {
                if (x.Enabled)
                {
                    // Dictionary.Add throws if the same BootDevice appears twice in the list.
                    bootOrder.Add(x.BootDevice, bootIndex++);
                }
            }

            // add disabled ones with a value of 0
            foreach (var x in model.BootDevices)
            {
                // This second pass runs after all enabled devices are numbered, so rank numbering
                // is unaffected by where disabled rows sit.
                if (!x.Enabled)
                {
                    bootOrder.Add(x.BootDevice, 0);
                }
            }

            // Set value in Task
            model.Task.BootOrder = bootOrder;
            return true;
        }

        /// <summary>
        /// The Handler for the Item Checked event 
        /// If an item is checked then all the higher order 
        /// items will be checked. &
        /// If the item / items in other rows were not checked 
        /// and if the higher order items were checked then
        /// change the focus to uncheck and minimum index.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            var item = (sender as FrameworkElement).DataContext;
            int selectedRIndex;
            int firstUnCheckedIndex;

            // Uses the row whose checkbox raised the event, not the grid's selected row.
            selectedRIndex = uiDataGrid.Items.IndexOf(item);
            firstUnCheckedIndex = GetFirstUnCheckedItem();
            // A newly checked row below the first unchecked row is moved up to that position,
            // keeping checked rows contiguous at the top.
            if (selectedRIndex > firstUnCheckedIndex)
            {
                var model = win.ViewModel as BootConfigurationModel;
                model.BootDevices.Move(selectedRIndex, firstUnCheckedIndex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// The Handler function for unchecked event. It brings the next checked
        /// item to top
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            var item = (sender as FrameworkElement).DataContext;
            int selectedIndex;
            int lastCheckedIndex;

            // Uses the row whose checkbox raised the event, not the grid's selected row.
            selectedIndex = uiDataGrid.Items.IndexOf(item);
            lastCheckedIndex = GetLastCheckedItem();

            // A newly unchecked row above the last checked row is moved down to that position, so
            // it follows every checked row.
            if (selectedIndex < lastCheckedIndex)
            {
                var model = win.ViewModel as BootConfigurationModel;
                model.BootDevices.Move(selectedIndex, lastCheckedIndex);
            }
            e.Handled = true;
        }

        #endregion

        #region Private APIs

        /// <summary>
        /// Gets the last checked item in the order
        /// </summary>
        /// <returns></returns>
        private int GetLastCheckedItem()
        {
            int count = uiDataGrid.Items.Count;
            // The loop stops before index 0, so row 0 is never examined and -1 is returned when
            // only row 0 or no row is enabled.
            for (int i = count - 1; i != 0; i--)
            {
                BootDeviceItem bootDeviceItem = uiDataGrid.Items.GetItemAt(i) as BootDeviceItem;

                if (bootDeviceItem.Enabled)
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Gets the first unchecked item in the datagrid
        /// </summary>
        /// <returns></returns>
        private int GetFirstUnCheckedItem()
        {
            int count = uiDataGrid.Items.Count;
            for (int i = 0; i < count; i++)
            {
                BootDeviceItem bootDeviceItem = uiDataGrid.Items.GetItemAt(i) as BootDeviceItem;

                if (!bootDeviceItem.Enabled)
                {
                    return i;
                }
            }

            // Returns the item count when every row is enabled, so a move target is never past the
            // end.
            return count;
        }

        #endregion
    }
}
