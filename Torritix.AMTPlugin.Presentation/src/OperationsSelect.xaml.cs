/*
 * Holds two visibility states for an operations selection control. On load, program settings
 * decide whether the wipe-disk option shows. The IsWipeClientDiskChecked value drives whether the
 * actions area shows, through a property-changed callback. Entering the power-management or KVM
 * buttons clears that value, which in turn collapses the actions.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils.SettingsIO;
using Torritix.AMTPlugin.Utils;

namespace Torritix.AMTPlugin.Presentation
{
    /// <summary>
    /// Interaction logic for OperationsSelect.xaml
    /// </summary>
    public partial class OperationsSelect : UserControl
    {

        /// <summary>
        /// Defaults to Visible, which stays in place if the program settings fail to load.
        /// </summary>
        public static readonly DependencyProperty WipeDiskVisibilityProperty =
         DependencyProperty.Register("WipeDiskVisibility", typeof(Visibility), typeof(OperationsSelect), new FrameworkPropertyMetadata(Visibility.Visible));

        public Visibility WipeDiskVisibility
        {
            get { return (Visibility)GetValue(WipeDiskVisibilityProperty); }
            set { SetValue(WipeDiskVisibilityProperty, value); }
        }


        /// <summary>
        /// UpdateActionVisibility runs on each change of this value but not for the default false,
        /// so ActionsVisibility keeps its own default until the first change.
        /// </summary>
        public static readonly DependencyProperty IsWipeClientDiskCheckedProperty =
          DependencyProperty.Register("IsWipeClientDiskChecked", typeof(bool), typeof(OperationsSelect), new UIPropertyMetadata(false, UpdateActionVisibility));

        public bool IsWipeClientDiskChecked
        {
            get { return (bool)GetValue(IsWipeClientDiskCheckedProperty); }
            set { SetValue(IsWipeClientDiskCheckedProperty, value); }
        }
        public OperationsSelect()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(OperationsSelect_Loaded);
        }

        private void OperationsSelect_Loaded(object sender, RoutedEventArgs e)
        {
            // Decision order: if the wipe menu is unavailable, the option is Collapsed; if it is
            // available and isSBS is true, the selection mode decides, and Basic gives Collapsed;
            // if it is available otherwise, it is Visible.
            if (SettingsIO.loadProgramSettings())
            {
                if (SettingsHelper.GetWipeHddMenuAvailable())
                {
                    // The unboxing cast requires isSBS to be stored as a bool, and a null or other
                    // type throws here.
                    if ((Boolean)SettingsIO.readProgramSetting("isSBS"))
                    {
                        WipeDiskVisibility = isSelectionModeBasic();
                    }
                    else
                    {
                        WipeDiskVisibility = System.Windows.Visibility.Visible;
                    }
                }
                else
                {
                    WipeDiskVisibility = System.Windows.Visibility.Collapsed;
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Starts as Hidden, but once IsWipeClientDiskChecked changes it only becomes Visible or
        /// Collapsed.
        /// </summary>
        public static readonly DependencyProperty ActionsVisibilityProperty =
           DependencyProperty.Register("ActionsVisibility", typeof(Visibility), typeof(OperationsSelect), new UIPropertyMetadata(Visibility.Hidden));

        public Visibility ActionsVisibility
        {
            get { return (Visibility)GetValue(ActionsVisibilityProperty); }
            set { SetValue(ActionsVisibilityProperty, value); }
        }

        /// <summary>
        /// Returns Collapsed only when "PluginSelectionMode" equals Basic ignoring case; a
        /// missing or non-string setting throws and falls back to Visible.
        /// </summary>
        public Visibility isSelectionModeBasic()
        {
            try
            {
                if (((String)SettingsIO.readProgramSetting("PluginSelectionMode")).ToUpper() == PluginModeSelectionType.Basic.ToString().ToUpper())
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
            catch (Exception)
            {
                return Visibility.Visible;
            }
        }
        private static void UpdateActionVisibility(DependencyObject instance, DependencyPropertyChangedEventArgs args)
        {
            OperationsSelect ctrl = instance as OperationsSelect;
            if (null != ctrl)
            {
                // Comparing the nullable with true treats a null new value like false, giving
                // Collapsed.
                if (true == ((bool?)args.NewValue))
                    ctrl.ActionsVisibility = Visibility.Visible;
                else
                    ctrl.ActionsVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Clearing the value here fires UpdateActionVisibility, so the actions collapse when the
        /// power-management button is entered.
        /// </summary>
        private void uiOpsPowerManageButton_Enter(object sender, RoutedEventArgs e)
        {
            this.IsWipeClientDiskChecked = false;
        }

        private void uiOpsKvmConnectButton_Enter(object sender, RoutedEventArgs e)
        {
            this.IsWipeClientDiskChecked = false;
        }
    }
}
