/*
 * Backs a user control with four boolean report check properties that share one change callback.
 * That callback recomputes ReportActionsVisibility, so the report actions appear whenever at least
 * one report is checked.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation
{
    /// <summary>
    /// Interaction logic for ReportsSelect.xaml
    /// </summary>
    public partial class ReportsSelect : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Each check property defaults to false and sends every value change through
        /// UpdateReportActionVisibility. A new report flag needs the same callback, or it will not
        /// affect the actions' visibility.
        /// </summary>
        public static readonly DependencyProperty IsPowerProfileCheckedProperty =
            DependencyProperty.Register("IsPowerProfileChecked", typeof(Boolean), typeof(ReportsSelect), new UIPropertyMetadata(false, UpdateReportActionVisibility));

        public static readonly DependencyProperty IsProvisioningCheckedProperty =
            DependencyProperty.Register("IsProvisioningChecked", typeof(Boolean), typeof(ReportsSelect), new UIPropertyMetadata(false, UpdateReportActionVisibility));

        public static readonly DependencyProperty IsBatteryHealthCheckedProperty =
            DependencyProperty.Register("IsBatteryHealthChecked", typeof(Boolean), typeof(ReportsSelect), new UIPropertyMetadata(false, UpdateReportActionVisibility));

        public static readonly DependencyProperty IsHardwareInventoryCheckedProperty =
            DependencyProperty.Register("IsHardwareInventoryChecked", typeof(Boolean), typeof(ReportsSelect), new UIPropertyMetadata(false, UpdateReportActionVisibility));

        /// <summary>
        /// Starts as Hidden, which keeps its layout space, and changes only after a check property
        /// changes; from then on it is Visible or Collapsed, never Hidden again.
        /// </summary>
        public static readonly DependencyProperty ReportActionsVisibilityProperty =
            DependencyProperty.Register("ReportActionsVisibility", typeof(Visibility), typeof(ReportsSelect), new UIPropertyMetadata(Visibility.Hidden));


        public bool IsPowerProfileChecked
        {
            get { return (bool)GetValue(IsPowerProfileCheckedProperty); }
            set { SetValue(IsPowerProfileCheckedProperty, value); }
        }

        public bool IsProvisioningChecked
        {
            get { return (bool)GetValue(IsProvisioningCheckedProperty); }
            set { SetValue(IsProvisioningCheckedProperty, value); }
        }
        public bool IsBatteryHealthChecked
        {
            get { return (bool)GetValue(IsBatteryHealthCheckedProperty); }
            set { SetValue(IsBatteryHealthCheckedProperty, value); }
        }
        public bool IsHardwareInventoryChecked
        {
            get { return (bool)GetValue(IsHardwareInventoryCheckedProperty); }
            set { SetValue(IsHardwareInventoryCheckedProperty, value); }
        }

        public Visibility ReportActionsVisibility
        {
            get { return (Visibility)GetValue(ReportActionsVisibilityProperty); }
            set { SetValue(ReportActionsVisibilityProperty, value); }
        }

        public ReportsSelect()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Ignores the change arguments and reads all four flags again, so the order of toggling
        /// does not matter. Checking power profile gives Visible; unchecking it with nothing else
        /// checked gives Collapsed.
        /// </summary>
        private static void UpdateReportActionVisibility(DependencyObject instance, DependencyPropertyChangedEventArgs args)
        {
            // The callback is static and shared by all four properties, so the instance is cast
            // back, and anything that is not a ReportsSelect is skipped.
            ReportsSelect reportsSelect = instance as ReportsSelect;
            if (reportsSelect != null)
            {
                if (reportsSelect.IsPowerProfileChecked || reportsSelect.IsProvisioningChecked || reportsSelect.IsBatteryHealthChecked || reportsSelect.IsHardwareInventoryChecked)
                {
                    reportsSelect.ReportActionsVisibility = Visibility.Visible;
                }
                else
                {
                    reportsSelect.ReportActionsVisibility = Visibility.Collapsed;
                }
            }
        }
    }
}
