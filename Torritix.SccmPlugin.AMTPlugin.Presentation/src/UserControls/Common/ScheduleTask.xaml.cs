/*
 * A user control collects a task description and a choice between running now or at a picked date
 * and time, checks that input and merges the calendar's day with the time picker's time into one
 * DateTime. Outside design mode, the constructor takes the application's main window, and Validate
 * uses it to show error messages. The date button shows a calendar canvas. Picking a date hides
 * the canvas and fills the date text box, and choosing "run now" or moving the mouse off the
 * canvas also hides it. Callers run Validate and then GetScheduledDateTime.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

using Microsoft.Windows.Controls;

using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common
{
    /// <summary>
    /// Interaction logic for ScheduleTask.xaml
    /// </summary>
    public partial class ScheduleTask : UserControl
    {
        /// <summary>
        /// Stays null in design mode, and Validate uses it without a check.
        /// </summary>
        private MainWindow win;

        public ScheduleTask()

        {            
           
            InitializeComponent();

            if (!DesignerProperties.GetIsInDesignMode(this))
            {                
                win = (MainWindow)System.Windows.Application.Current.MainWindow;
            }

            this.Loaded += ScheduleTask_Loaded;

            // Together with ClipToBounds set to false below, this lets the calendar draw above
            // sibling elements and outside this control's own bounds.
            Panel.SetZIndex(this.cal, 99 );

             this.ClipToBounds = false;

        }//End Constructor

        #region Properties

        public bool RunNow
        {
            get
            {
                // IsChecked is a nullable bool, and a null value counts as not checked here.
                return this.radRunNow.IsChecked.GetValueOrDefault() && this.radRunNow.IsChecked.HasValue;
            }
        }

     
        #endregion

        #region IValidatePage Members

        /// <summary>
        /// Every rule is checked without stopping at the first failure, so more than one message
        /// box can appear; the result is false if any rule fails. The date rules apply only when
        /// "run at" is selected.
        /// </summary>
        public bool Validate()
        {
            bool isValid = true;

            if (this.tbDescription.Text.Trim().Length == 0)
            {
                isValid = false;
                win.ShowMessageBox(Properties.Settings.Default.Err_NoDesc, true, this.tbDescription);
            }


            // Date and time
            if (this.radRunAt.IsChecked.GetValueOrDefault() && this.radRunAt.IsChecked.HasValue)
            {
                if (this.tbSchedDate.Text.Trim().Length == 0)
                {
                    isValid = false;
                    win.ShowMessageBox(Properties.Settings.Default.Err_NoDate, true, this.tbSchedDate);
                }
                else if (this.GetScheduledDateTime(false) < DateTime.Now)
                {
                    // Also reached when the text box has text but the calendar has no selected
                    // date, because GetScheduledDateTime(false) then returns DateTime.MinValue,
                    // which is earlier than any current time.
                    isValid = false;
                    win.ShowMessageBox(Properties.Settings.Default.Err_StaleDate, true, this.tbSchedDate);
                }
            }


            return isValid;

        }

        /// <summary>
        /// With no calendar date, returns either the current time or DateTime.MinValue, depending
        /// on the flag. Otherwise it keeps the calendar's day and takes the hours, minutes and
        /// seconds from the time picker; for example, a picked day plus a picker time of 14:30:05
        /// gives that day at 14:30:05.
        /// </summary>
        public DateTime GetScheduledDateTime(bool returnNowIfUndefined)
        {
            if (!this.cal.SelectedDate.HasValue)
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

            DateTime calValue = cal.SelectedDate.Value;
            // Subtracting the hours, minutes and seconds moves the value back to midnight of the
            // same day; any milliseconds are kept.
            DateTime calNoTimeValue = calValue.Subtract(
                new TimeSpan(calValue.Hour, calValue.Minute, calValue.Second));

            // Requires the time picker to hold a value, since Nullable.Value throws when it is
            // empty.
            DateTime pickerValue = tpTime.Value.Value;


            return calNoTimeValue.Add(
                new TimeSpan(pickerValue.Hour, pickerValue.Minute, pickerValue.Second));
        }


        #endregion

        #region Event Handlers

        private void ScheduleTask_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
            {
                // VS is going to blow up here because this control is in design mode
                return;
            }

            MainWindow win = (MainWindow)System.Windows.Application.Current.MainWindow;            
        }

        /// <summary>
        /// Opening the calendar also selects "run at", so Validate will then check the date.
        /// </summary>
        private void btnSelDate_Click(object sender, RoutedEventArgs e)
        {
            this.cvsCal.Visibility = Visibility.Visible;
            this.radRunAt.IsChecked = true;
        }//End btnSelDate_Click


        private void DateSelected (object sender, RoutedEventArgs e)
        {
            this.cvsCal.Visibility = Visibility.Hidden;
            // Clearing the calendar selection leaves the text box empty, which Validate reports as
            // a missing date.
            tbSchedDate.Text = cal.SelectedDate.HasValue ? cal.SelectedDate.Value.ToShortDateString() : string.Empty;
        }
        

        private void btnSelTime_Click(object sender, RoutedEventArgs e)
        {            
            // Selecting a time only switches the mode to "run at"; the time itself is read from
            // tpTime when the schedule is built.
            this.radRunAt.IsChecked = true;            
        }//End btnSelTime_Click

        private void lbSchedTime_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            
        }//End lbSchedTime_SelectionChanged
                        
        private void radRunNow_Click(object sender, RoutedEventArgs e)
        {
            this.cvsCal.Visibility = Visibility.Hidden;
        }        

        #endregion

        /// <summary>
        /// Any exit of the mouse pointer from the calendar area closes it without changing the
        /// chosen date.
        /// </summary>
        private void cvsCal_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            this.cvsCal.Visibility = Visibility.Hidden;
        }
    }
}
