/*
 * A report selection panel keeps four boolean dependency properties, one per report option, and a
 * Visibility property for a row of report actions. All four booleans register the same static
 * change callback, which shows the action row when any of them becomes true and collapses it once
 * all four are false. The row starts Hidden until a first change arrives.
 */
using System.Resources;
using System.Windows;
using System.Windows.Controls;

namespace Torritix.AMTPlugin.Presentation
{
    /// <summary>
    /// Interaction logic for ReportsSelect.xaml
    /// </summary>
    public partial class ReportsSelect : UserControl
    {
        #region Properties

        public ReportsSelect()
        {
            InitializeComponent();
        }

        #region Show/Hide Active Forms

        #region IsPowerProfileChecked

        public bool IsPowerProfileChecked
        {
            get { return (bool)GetValue(IsPowerProfileCheckedProperty); }
            set { SetValue(IsPowerProfileCheckedProperty, value); }
        }

        /// <summary>
        /// The registered default is false, and WPF calls the change callback only when the
        /// effective value changes, so setting false on an unchecked option never reaches the
        /// callback.
        /// </summary>
        public static readonly DependencyProperty IsPowerProfileCheckedProperty =
            DependencyProperty.Register("IsPowerProfileChecked", typeof(bool), typeof(ReportsSelect), new UIPropertyMetadata(false, UpdateReportActionVisibility));

        #endregion

        #region IsProvisioningChecked

        public bool IsProvisioningChecked
        {
            get { return (bool)GetValue(IsProvisioningCheckedProperty); }
            set { SetValue(IsProvisioningCheckedProperty, value); }
        }

        public static readonly DependencyProperty IsProvisioningCheckedProperty =
            DependencyProperty.Register("IsProvisioningChecked", typeof(bool), typeof(ReportsSelect), new UIPropertyMetadata(false, UpdateReportActionVisibility));

        #endregion

        #region IsBatteryHealthChecked

        public bool IsBatteryHealthChecked
        {
            get { return (bool)GetValue(IsBatteryHealthCheckedProperty); }
            set { SetValue(IsBatteryHealthCheckedProperty, value); }
        }

        public static readonly DependencyProperty IsBatteryHealthCheckedProperty =
            DependencyProperty.Register("IsBatteryHealthChecked", typeof(bool), typeof(ReportsSelect), new UIPropertyMetadata(false, UpdateReportActionVisibility));

        #endregion

        #region IsHardwareInventoryChecked

        public bool IsHardwareInventoryChecked
        {
            get { return (bool)GetValue(IsHardwareInventoryCheckedProperty); }
            set { SetValue(IsHardwareInventoryCheckedProperty, value); }
        }

        public static readonly DependencyProperty IsHardwareInventoryCheckedProperty =
            DependencyProperty.Register("IsHardwareInventoryChecked", typeof(bool), typeof(ReportsSelect), new UIPropertyMetadata(false, UpdateReportActionVisibility));

        #endregion

        #endregion

        #region Show/Hide Action Buttons

        #region ReportsActionButtonVisiblity

        public Visibility ReportActionsVisibility
        {
            get { return (Visibility)GetValue(ReportActionsVisibilityProperty); }
            set { SetValue(ReportActionsVisibilityProperty, value); }
        }

        /// <summary>
        /// Default is Hidden, which keeps the row's layout space before any option is chosen. After
        /// every option is cleared, the callback sets Collapsed instead, so the space is then
        /// released.
        /// </summary>
        public static readonly DependencyProperty ReportActionsVisibilityProperty =
            DependencyProperty.Register("ReportActionsVisibility", typeof(Visibility), typeof(ReportsSelect), new UIPropertyMetadata(Visibility.Hidden));

        #endregion

        /// <summary>
        /// Shared change callback for all four report radio properties. The action row stays visible
        /// while any of the four report properties is checked.
        /// </summary>
        private static void UpdateReportActionVisibility(DependencyObject instance, DependencyPropertyChangedEventArgs args)
        {
            // The callback is static and shared by all four properties, so the control instance
            // comes from the first argument. Any other object type gives null and nothing happens.
            ReportsSelect sender = instance as ReportsSelect;

            if (sender != null)
            {
                // A new value of true is enough to show the row, so the other three properties are
                // not read in that case.
                if (((bool?)args.NewValue) == true)
                {
                    sender.ReportActionsVisibility = Visibility.Visible;
                    return;
                }

                // Inside the callback the changed property already holds its new false value, so
                // this test covers all four options. For example, with PowerProfile and
                // Provisioning checked, clearing PowerProfile leaves the row Visible; clearing
                // Provisioning next collapses it.
                if (!sender.IsPowerProfileChecked && !sender.IsProvisioningChecked
                    && !sender.IsBatteryHealthChecked && !sender.IsHardwareInventoryChecked)
                    sender.ReportActionsVisibility = Visibility.Collapsed;
            }
        }

        #endregion

        #endregion
    }
}
