/*
 * Drives a breadcrumb wizard for the preferences pages. Each preference button on uiSelection
 * swaps the main window's view model, appends one disabled crumb after the welcome item, replaces
 * every view switcher child after the first with the matching screen, and steps onto it with
 * MoveNext. Breadcrumb selection changes decide which of Back, Next, Finish and Save are shown,
 * and selecting index 0 trims the breadcrumb back to the welcome item. Save asks the current view,
 * when it implements IValidatePage, to validate itself.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation
{
    /// <summary>
    /// Interaction logic for PreferencesMain.xaml
    /// </summary>
    public partial class PreferencesMain : UserControl
    {
        /// <summary>
        /// Main window whose ViewModel the preference handlers replace; it stays null when the
        /// control is built in design mode.
        /// </summary>
        private MainWindow win;

        public PreferencesMain()
        {
            this.InitializeComponent();

            this.uiBackButton.Click += WizardButtons_PreviewMouseDown;
            this.uiNextButton.Click += WizardButtons_PreviewMouseDown;
            this.uiFinishButton.Click += WizardButtons_PreviewMouseDown;

            this.uiBackButton.Click += uiBackButton_Click;
            this.uiNextButton.Click += uiNextButton_Click;
            this.uiFinishButton.Click += uiFinishButton_Click;
            this.uiSaveButton.Click += uiSaveButton_Click;
            this.uiBreadcrumb.SelectionChanged += uiBreadcrumb_SelectionChanged;

            this.uiSelection.uiPrefsDatabasePasswordsButton.Click += uiPrefsDatabasePasswordsButton_Click;
            this.uiSelection.uiPrefsKvmSessionButton.Click += uiPrefsKvmSessionButton_Click;
            this.uiSelection.uiPrefsLoggingButton.Click += uiPrefsLoggingButton_Click;
            this.uiSelection.uiPrefsTaskQueueButton.Click += uiPrefsTaskQueueButton_Click;

            // In design mode the constructor stops here, before Application.Current.MainWindow is
            // cast to MainWindow and the Loaded handler is attached.
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                return;
            }

            win = (MainWindow)Application.Current.MainWindow;

            Loaded += PreferencesMain_Loaded;
        }

        private void PreferencesMain_Loaded(object sender, RoutedEventArgs e)
        {
            // Selecting 0 while hidden lets SelectionChanged, when the index really changes,
            // collapse the wizard buttons and trim the breadcrumb.
            if (!IsVisible)
            {
                //Reset the Wizard to start view.
                this.uiBreadcrumb.SelectedIndex = 0;
            }
        }

        private void uiPrefsTaskQueueButton_Click(object sender, RoutedEventArgs e)
        {
            win.ViewModel = new TaskHistoryModel();

            // Set Breadcrumb items using local resource names
            var taskQueueString = this.FindResource("localPrefsTaskQueue") as string;
            // The crumb starts disabled; MoveNext enables it once it becomes the selected item,
            // and a disabled item gets no mouse presses.
            this.uiBreadcrumb.Items.Add(new ListBoxItem() { Content = taskQueueString, IsEnabled = false });
            WirePreviewMouseDown(this.uiBreadcrumb.Items);

            // Set the Welcome box to "First"
            this.uiBreadItemWelcome.Tag = "First";

            // Set View
            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);
            // RemoveRange keeps only child 0, so the new screen lands at index 1.
            this.uiViewSwitcher.Children.Add(new TaskHistory());

            // From index 0 this selects the new crumb at index 1; as it is the last crumb,
            // SelectionChanged then collapses Next and shows Finish and Save.
            SetDefaultVisiblityAndStartingPoint();
        }

        private void uiPrefsLoggingButton_Click(object sender, RoutedEventArgs e)
        {
            // The view model is in place before the screen is created and added.
            win.ViewModel = new LogLevelModel();

            var LoggingString = this.FindResource("localPrefsLogging") as string;
            this.uiBreadcrumb.Items.Add(new ListBoxItem() { Content = LoggingString, IsEnabled = false });
            WirePreviewMouseDown(this.uiBreadcrumb.Items);

            // Set the Welcome box to "First"
            this.uiBreadItemWelcome.Tag = "First";

            // Set View
            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);
            this.uiViewSwitcher.Children.Add(new LogLevelScreen());

            SetDefaultVisiblityAndStartingPoint();
        }

        private void uiPrefsDatabasePasswordsButton_Click(object sender, RoutedEventArgs e)
        {
            // Selects 0 and strips page crumbs first, so with up to five items the breadcrumb ends
            // as the welcome item plus this page.
            this.ResetBreadCrumbs();

            win.ViewModel = new DataStorageModel(true);

            var dbAndPwdString = this.FindResource("localPrefsDbAndPwd") as string;

            this.uiBreadcrumb.Items.Add(new ListBoxItem() { Content = dbAndPwdString, IsEnabled = false });
            WirePreviewMouseDown(this.uiBreadcrumb.Items);

            this.uiBreadItemWelcome.Tag = "First";

            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);
            this.uiViewSwitcher.Children.Add(new DataStorage());

            SetDefaultVisiblityAndStartingPoint();
        }

        private void uiPrefsKvmSessionButton_Click(object sender, RoutedEventArgs e)
        {
            this.ResetBreadCrumbs();

            // Set Breadcrumb items using local resource names
            var kvmString = this.FindResource("localConfigKvmSession") as string;
            this.uiBreadcrumb.Items.Add(new ListBoxItem() { Content = kvmString, IsEnabled = false });
            WirePreviewMouseDown(this.uiBreadcrumb.Items);

            // Set the Welcome box to "First"
            this.uiBreadItemWelcome.Tag = "First";

            // Set View
            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);
            // Here the view is created before the KVM view model is assigned; both are in place
            // before MoveNext selects the page.
            this.uiViewSwitcher.Children.Add(new KVMSessionConfiguration());
            win.ViewModel = new KVMSessionConfigurationModel();

            SetDefaultVisiblityAndStartingPoint();
        }

        /// <summary>
        /// Resets the breadcrumbs to the startup point.
        /// </summary>
        private void ResetBreadCrumbs()
        {
            // Kick back to the main page
            this.uiBreadcrumb.SelectedIndex = 0;

            // Selecting 0 may already have trimmed the crumbs through SelectionChanged; a second
            // trim is harmless because each removal checks Count first.
            RemoveBreadCrumbItems();
        }

        /// <summary>
        /// Creates a PreviewMouseDown event for each ListBoxItem
        /// </summary>
        /// <param name="listBoxItems">Collection of ListBoxItems on the current breadcrumb</param>
        private void WirePreviewMouseDown(ItemCollection listBoxItems)
        {
            // Each call walks all items, so crumbs wired earlier get the same handler again, which
            // only repeats the same selection. Any item that is not a ListBoxItem makes the
            // foreach cast throw.
            foreach (ListBoxItem lbi in listBoxItems)
            {
                lbi.PreviewMouseDown += new MouseButtonEventHandler(BreadCrumbItem_PreviewMouseDown);
            }
        }

        private void SetDefaultVisiblityAndStartingPoint()
        {
            // Back and Next are shown before MoveNext so the SelectionChanged raised by the move
            // can still collapse Next on the last crumb.
            this.uiBackButton.Visibility = System.Windows.Visibility.Visible;
            this.uiNextButton.Visibility = System.Windows.Visibility.Visible;

            MoveNext(1);
        }

        private void BreadCrumbItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Selecting the pressed crumb directly and marking the press handled keeps the ListBox
            // from running its own selection for it.
            this.uiBreadcrumb.SelectedItem = sender as ListBoxItem;
            e.Handled = true;
        }

        /// <summary>
        /// The index 0 check runs after the last-item check and overrides it: with only the welcome
        /// crumb, index 0 is both first and last, and all four buttons end collapsed. With three
        /// crumbs, index 1 shows Next, and index 2 shows Finish and Save instead.
        /// </summary>
        private void uiBreadcrumb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Hide Next button at the last Breadcrumb item and show Finish
            if (this.uiBreadcrumb.SelectedIndex == this.uiBreadcrumb.Items.Count - 1)
            {
                this.uiNextButton.Visibility = System.Windows.Visibility.Collapsed;
                this.uiFinishButton.Visibility = System.Windows.Visibility.Visible;
                this.uiSaveButton.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.uiNextButton.Visibility = System.Windows.Visibility.Visible;
                this.uiFinishButton.Visibility = System.Windows.Visibility.Collapsed;
                this.uiSaveButton.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Hide Back, Save, Next, and Finish buttons at the first Breadcrumb item
            if (this.uiBreadcrumb.SelectedIndex == 0)
            {
                this.uiNextButton.Visibility = System.Windows.Visibility.Collapsed;
                this.uiBackButton.Visibility = System.Windows.Visibility.Collapsed;
                this.uiFinishButton.Visibility = System.Windows.Visibility.Collapsed;
                this.uiSaveButton.Visibility = System.Windows.Visibility.Collapsed;

                RemoveBreadCrumbItems();
            }
        }

        private void uiBackButton_Click(object sender, RoutedEventArgs e)
        {
            // Move back optionally skipping the Info page
            MoveBack(1);
        }

        private void uiNextButton_Click(object sender, RoutedEventArgs e)
        {
            // Move next optionally skipping the Info page
            MoveNext(1);
        }

        private void uiFinishButton_Click(object sender, RoutedEventArgs e)
        {
            // Kick back to the main page
            this.uiBreadcrumb.SelectedIndex = 0;
            // SelectionChanged runs only when the index actually changes, so the buttons are also
            // collapsed here directly.
            this.uiBackButton.Visibility = System.Windows.Visibility.Collapsed;
            this.uiNextButton.Visibility = System.Windows.Visibility.Collapsed;
            this.uiFinishButton.Visibility = System.Windows.Visibility.Collapsed;
            this.uiSaveButton.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void uiSaveButton_Click(object sender, RoutedEventArgs e)
        {
            int viewSwitcherIndex = this.uiViewSwitcher.SelectedIndex;

            IValidatePage viewPage = this.uiViewSwitcher.Children[viewSwitcherIndex] as IValidatePage;
            if (viewPage == null)
            {
                // No validation to perform
                return;
            }

            // If validation failed set e.Handled to true to
            // cancel default behavior of moving to next page.
            if (!viewPage.Validate())
            {
                // Marking Click handled keeps later Click handlers, and ancestors that don't ask
                // for handled events, from acting on this press.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Takes one extra step when the target crumb's Tag is "Info": at index 0 with offset 1 and
        /// crumb 1 tagged "Info", the offset becomes 2 and crumb 2 is selected. The crumb reached
        /// is enabled so it can later be clicked to jump back.
        /// </summary>
        private void MoveNext(int MoveOffset)
        {
            if (this.uiBreadcrumb.SelectedIndex < this.uiBreadcrumb.Items.Count)
            {
                // If next page contains the Info tag don't move to it, instead move to the page after that
                ListBoxItem singleLbi = this.uiBreadcrumb.Items[this.uiBreadcrumb.SelectedIndex + MoveOffset] as ListBoxItem;
                if (singleLbi != null && singleLbi.Tag as string == "Info")
                {
                    ++MoveOffset;
                }

                this.uiBreadcrumb.SelectedIndex = this.uiBreadcrumb.SelectedIndex + MoveOffset;
                ((ListBoxItem)(this.uiBreadcrumb.SelectedItem)).IsEnabled = true;
            }
            else
            {
                this.uiBreadcrumb.SelectedIndex = this.uiBreadcrumb.Items.Count;
            }
        }

        /// <summary>
        /// Above index 1 a disabled crumb just behind is stepped over: at index 3 with crumb 2
        /// disabled, the offset becomes 2 and crumb 1 is selected. From index 1 the move reaches
        /// the welcome page, so page crumbs are removed and Back and Next are hidden, keeping their
        /// layout space unlike Collapsed.
        /// </summary>
        private void MoveBack(int MoveOffset)
        {
            if (this.uiBreadcrumb.SelectedIndex > 1)
            {
                if ((this.uiBreadcrumb.Items[this.uiBreadcrumb.SelectedIndex - 1] as ListBoxItem).IsEnabled == false)
                {
                    ++MoveOffset;
                }
                this.uiBreadcrumb.SelectedIndex = this.uiBreadcrumb.SelectedIndex - MoveOffset;
            }
            else if (this.uiBreadcrumb.SelectedIndex > 0)
            {
                this.uiBreadcrumb.SelectedIndex = this.uiBreadcrumb.SelectedIndex - MoveOffset;
                RemoveBreadCrumbItems();
                //Hide the Next and Back buttons
                this.uiBreadItemWelcome.Tag = "Single";
                this.uiBackButton.Visibility = System.Windows.Visibility.Hidden;
                this.uiNextButton.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                // Kick back to the main page
                this.uiBreadcrumb.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Removes from index 4 downward so each removal leaves the lower indices in place; only
        /// indices 1 to 4 are touched and the welcome item at 0 stays. Its Tag returns to "Single",
        /// which the screen handlers set to "First" once a page crumb follows it.
        /// </summary>
        private void RemoveBreadCrumbItems()
        {
            this.uiBreadItemWelcome.Tag = "Single";
            if (this.uiBreadcrumb.Items.Count > 4)
            {
                this.uiBreadcrumb.Items.RemoveAt(4);
            }
            if (this.uiBreadcrumb.Items.Count > 3)
            {
                this.uiBreadcrumb.Items.RemoveAt(3);
            }
            if (this.uiBreadcrumb.Items.Count > 2)
            {
                this.uiBreadcrumb.Items.RemoveAt(2);
            }
            if (this.uiBreadcrumb.Items.Count > 1)
            {
                this.uiBreadcrumb.Items.RemoveAt(1);
            }
        }

        private void DispatchUIEvent(Action action)
        {
            this.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Loaded,
                action);
        }

        private void WizardButtons_PreviewMouseDown(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// This and the end handler bracket a view switch, keeping App.Instance.IsWorking true
        /// while it runs.
        /// </summary>
        private void uiViewSwitcher_ViewSwitchStart(object sender, RoutedEventArgs e)
        {
            App.Instance.IsWorking = true;
        }

        private void uiViewSwitcher_ViewSwitchEnd(object sender, RoutedEventArgs e)
        {
            App.Instance.IsWorking = false;
        }
    }
}
