using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torritix.AMTPlugin.Data.Tasks;

namespace Torritix.AMTPlugin.Presentation.UserControls.Common
{
	/// <summary>
	/// Interaction logic for ScheduleTask.xaml
	/// </summary>
    public partial class ScheduleTask : UserControl
	{
        /// <summary>
        /// Null while hosted in the designer, so Validate must not be called there.
        /// </summary>
        private MainWindow win;

        /// <summary>
        /// Public accessor to indicate if a task should be immediately started
        /// </summary>
        public bool RunNow
        {
            get
            {
                // A null IsChecked counts as not checked, giving false rather than throwing.
                bool? runNow = this.radRunNow.IsChecked;
                return runNow.GetValueOrDefault() && runNow.HasValue;
            }
        }

		public ScheduleTask()
		{
			this.InitializeComponent();

            // Application.Current.MainWindow is not a MainWindow in the designer, so the cast is
            // skipped there.
            if (!System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
            {
                this.win = (MainWindow)System.Windows.Application.Current.MainWindow;
            }

            this.Loaded += new System.Windows.RoutedEventHandler(this.ScheduleTask_Loaded);
            
            //WPFToolkit with date picker hotfix
            Panel.SetZIndex(this.cal, 99);
            // Lets the calendar draw outside this control's bounds; with the raised ZIndex it can
            // overlap neighbouring controls.
            this.ClipToBounds = false;
        }

        /// <summary>
        /// Validates the user-entered values to make sure everything is kosher
        /// </summary>
        /// <returns>boolean indicating if everything in the Schedule Task User Control is OK</returns>
        public bool Validate()
        {
            // Every check runs even after one fails, so each problem shows its own message box.
            bool isValid = true;

            if (this.tbDescription.Text.Trim().Length == 0)
            {
                isValid = false;
                this.win.ShowMessageBox(Torritix.AMTPlugin.Presentation.Properties.Settings.Default.Err_NoDesc, true, this.tbDescription);
            }

            // Dates are only checked when "run at" is chosen; run-now tasks need a description
            // alone.
            if (this.radRunAt.IsChecked == true)
            {
                if (this.tbSchedDate.Text.Trim().Length == 0)
                {
                    isValid = false;
                    this.win.ShowMessageBox(Torritix.AMTPlugin.Presentation.Properties.Settings.Default.Err_NoDate, true, this.tbSchedDate);
                }
                else if (this.GetScheduledDateTime(false) < DateTime.Now)
                {
                    isValid = false;
                    this.win.ShowMessageBox(Torritix.AMTPlugin.Presentation.Properties.Settings.Default.Err_StaleDate, true, this.tbSchedDate);
                }
            }

            return isValid;
        }
        /// <summary>
        /// Returns either the scheduled date/time from all the individual controls
        /// </summary>
        /// <param name="returnNowIfUndefined">Return current System.DateTime instance if user hasn't scheduled the task (i.e. Scheduled Date is :'default')</param>
        /// <returns></returns>
        public DateTime GetScheduledDateTime(bool returnNowIfUndefined)
        {
            // With no calendar date or no time, the task counts as not scheduled.
            if (!this.cal.SelectedDate.HasValue || !this.tpTime.Value.HasValue)
            {
                if (returnNowIfUndefined)
                {
                    return DateTime.Now;
                }
                else
                {
                    return default(DateTime);
                }
            }

            DateTime temp, combinedWithDate;
            temp = this.cal.SelectedDate.Value;
            // Strips the time of day from the picked date, e.g. 5 Mar 14:30:00 becomes 5 Mar
            // 00:00:00. Milliseconds are not removed.
            combinedWithDate = temp.Subtract(new TimeSpan(temp.Hour, temp.Minute, temp.Second));

            // The time picker is known to have a value here.
            temp = this.tpTime.Value.Value;
            // Only hour, minute and second are taken, e.g. 5 Mar 00:00 plus 09:15:00 gives 5 Mar
            // 09:15:00.
            return combinedWithDate.Add(new TimeSpan(temp.Hour, temp.Minute, temp.Second));
        }

        #region XAML Event Handlers

        private void ScheduleTask_Loaded(object sender, RoutedEventArgs e)
        {

            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(this))
                return;

            MainWindow win2 = (MainWindow)System.Windows.Application.Current.MainWindow;
        }

        private void btnSelDate_Click(object sender, RoutedEventArgs e)
        {
            cvsCal.Visibility = System.Windows.Visibility.Visible;
            // Picking a date implies a scheduled run, so the "run at" option is selected to match.
            this.radRunAt.IsChecked = true;
        }

        /// <summary>
        /// Hides the calendar and shows the selected date.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DateSelected(object sender, RoutedEventArgs e)
        {
            this.cvsCal.Visibility = System.Windows.Visibility.Collapsed;
            // The text box only mirrors the calendar; GetScheduledDateTime reads the calendar, not
            // this text.
            this.tbSchedDate.Text = this.cal.SelectedDate == null ? string.Empty : this.cal.SelectedDate.Value.ToShortDateString();
            
        }

        private void btnSelTime_Click(object sender, RoutedEventArgs e)
        {
            this.radRunAt.IsChecked = true;
        }

        private void lbSchedTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void radRunNow_Click(object sender, RoutedEventArgs e)
        {
            cvsCal.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void cvsCal_MouseLeave(object sender, MouseEventArgs e)
        {
            // The calendar closes when the pointer leaves it, even with no date picked.
            cvsCal.Visibility = System.Windows.Visibility.Collapsed;        
        }

        #endregion
	}
}
