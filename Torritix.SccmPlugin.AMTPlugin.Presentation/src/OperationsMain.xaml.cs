/*
 * Drives a step-by-step wizard for three client operations: disk wipe, KVM session and power
 * management. A breadcrumb list box tracks the current step, and a view switcher holds children
 * that line up with the breadcrumb positions. Each operation button puts a new view model on the
 * main window, rebuilds the breadcrumb items and switcher children after the first one, and then
 * advances to the first real step. Back, Next and Finish move the breadcrumb selection, and its
 * SelectionChanged handler decides which buttons show; returning to index 0 ends any task edit and
 * strips the steps. Next, Finish and Start run the current page's IValidatePage check and block
 * the move when it fails.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ExtensionMethods;

using Torritix.SccmPlugin.AMTPlugin.Data;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation
{
    /// <summary>
	/// Interaction logic for OperationsMain.xaml
    /// </summary>
    public partial class OperationsMain
    {
        /// <summary>
        /// Main window cast once in the constructor. It supplies the clients, the task edit mode
        /// and the task being edited, and it receives the view model each operation builds.
        /// </summary>
        private MainWindow win;
        /// <summary>
        /// Set per operation; when true, the Start button is shown beside Finish on the last
        /// breadcrumb step.
        /// </summary>
        private bool _useStart;

        public OperationsMain()
        {
            InitializeComponent();

            // Registered before the navigation handlers below, so a failed validation, which sets
            // Handled, stops the later Next and Finish Click handlers from running.
            this.uiBackButton.Click += WizardButtons_PreviewMouseDown;
            this.uiNextButton.Click += WizardButtons_PreviewMouseDown;
            this.uiFinishButton.Click += WizardButtons_PreviewMouseDown;

            this.uiBackButton.Click += new RoutedEventHandler(uiBackButton_Click);
            this.uiNextButton.Click += new RoutedEventHandler(uiNextButton_Click);
            this.uiFinishButton.Click += new RoutedEventHandler(uiFinishButton_Click);
            this.uiStartButton.Click += new RoutedEventHandler(uiStartButton_Click);
            this.uiBreadcrumb.SelectionChanged += new SelectionChangedEventHandler(uiBreadcrumb_SelectionChanged);

            this.uiSelection.uiOpsPowerManageButton.Click += new RoutedEventHandler(uiOpsPowerManageButton_Click);
            this.uiSelection.uiOpsKvmConnectButton.Click += new RoutedEventHandler(uiOpsKvmConnectButton_Click);
            this.uiSelection.uiWipeClientDiskButton.Click += new RoutedEventHandler(uiWipeClientDiskButton_Click);

            // In the designer there is no real main window, so the cast and the Loaded hook are
            // skipped.
            if ((bool)System.ComponentModel.DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                return;
            }

            this.win = (MainWindow)Application.Current.MainWindow;

            this.Loaded += OperationsMain_Loaded;
        }

        void OperationsMain_Loaded(object sender, RoutedEventArgs e)
        {
            // When loaded while hidden, the breadcrumb drops back to the first item; if the index
            // changes, SelectionChanged collapses the buttons and removes the steps.
            if (this.IsVisible == false)
            {
                this.uiBreadcrumb.SelectedIndex = 0;
            }
        }

        public void uiWipeClientDiskButton_Click(object sender, RoutedEventArgs e)
        {
            // In edit mode the task being edited is reused; the as cast yields null if it is
            // another task type.
            var wipeHddTask = win.TaskEditMode == true ? win.TaskForEdit as Data.Tasks.WipeHdd : new Data.Tasks.WipeHdd();

            win.ViewModel = new WipeHddModel(wipeHddTask, win.Clients);

            ResetBreadCrumbs();

            // The "Info" tag makes MoveNext and MoveBack step over this crumb, so the user starts
            // on the client selection step.
            this.uiBreadcrumb.Items.Add(new ListBoxItem() { Content = FindResource("localOpsWipeDisk") as string, Tag = "Info", IsEnabled = false });
            this.uiBreadcrumb.Items.Add(new ListBoxItem() { Content = FindResource("localSelectClients") as string, IsEnabled = false });
            this.uiBreadcrumb.Items.Add(new ListBoxItem() { Content = FindResource("localScheduleTask") as string, Tag = "Last", IsEnabled = false });

            this.WirePreviewMouseDown(this.uiBreadcrumb.Items);

            this.uiBreadItemWelcome.Tag = "First";

            // Keeps child 0 and removes the rest before adding the views for this operation.
            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);

            // Empty placeholder under the skipped Info crumb, so the two wipe views sit at the
            // same positions, 2 and 3, as the crumbs for client selection and scheduling.
            this.uiViewSwitcher.Children.Add(new UserControl());
            this.uiViewSwitcher.Children.Add(new WipeHdd2());
            this.uiViewSwitcher.Children.Add(new WipeHdd3());

            _useStart = false;

            // Starts from index 0: MoveNext sees the Info crumb at 1 and lands on index 2.
            SetDefaultVisiblityAndStartingPoint();
        }

        public void uiOpsKvmConnectButton_Click(object sender, RoutedEventArgs e)
        {
            win.ViewModel = new EstablishKVMSessionModel(win.Clients);

            ResetBreadCrumbs();

            // Only two steps here, so after the Info skip the first step reached, index 2, is
            // already the last; Finish shows, and because _useStart is true, Start shows too.
            this.uiBreadcrumb.Items.Add(new ListBoxItem() { Content = FindResource("localOpsKvmSession") as string, Tag = "Info", IsEnabled = false });
            this.uiBreadcrumb.Items.Add(new ListBoxItem() { Content = FindResource("localSelectClients") as string, IsEnabled = false, Tag = "Last" });

            this.WirePreviewMouseDown(this.uiBreadcrumb.Items);

            this.uiBreadItemWelcome.Tag = "First";

            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);
            this.uiViewSwitcher.Children.Add(new UserControl());

            this.uiViewSwitcher.Children.Add(new EstablishKVMSession2());

            _useStart = true;

            SetDefaultVisiblityAndStartingPoint();
        }

        public void uiOpsPowerManageButton_Click(object sender, RoutedEventArgs e)
        {
            var managePowerTask = win.TaskEditMode == true ? win.TaskForEdit as ManagePower : new ManagePower();
            win.ViewModel = new PowerManagementModel(managePowerTask, win.Clients);

            ResetBreadCrumbs();

            // The default crumbs carry no Info tag, so MoveNext stops on index 1 and the
            // PowerManagement view is the first page shown.
            BuildDefaultBreadCrumbs("localOpsPowerManagement");

            this.WirePreviewMouseDown(this.uiBreadcrumb.Items);

            this.uiBreadItemWelcome.Tag = "First";

            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);

            this.uiViewSwitcher.Children.Add(new PowerManagement());
            this.uiViewSwitcher.Children.Add(new PowerManagement2());
            this.uiViewSwitcher.Children.Add(new PowerManagement3());

            _useStart = false;

            SetDefaultVisiblityAndStartingPoint();
        }

        /// <summary>
        /// Setting index 0 first may itself trigger the SelectionChanged tear-down, including
        /// EndUpdateTaskIfEditing; the explicit removal then covers the case where the index was
        /// already 0.
        /// </summary>
        private void ResetBreadCrumbs()
        {
            this.uiBreadcrumb.SelectedIndex = 0;
            RemoveBreadCrumbItems();
        }

        private void WirePreviewMouseDown(ItemCollection listBoxItems)
        {
            foreach (ListBoxItem item in listBoxItems)
            {
                item.PreviewMouseDown += new MouseButtonEventHandler(BreadCrumbItem_PreviewMouseDown);
            }
        }

        /// <summary>
        /// Adds three crumbs after item 0, all disabled until reached; the last is tagged "Last".
        /// </summary>
        private void BuildDefaultBreadCrumbs(string key)
        {
            this.uiBreadcrumb.Items.Add(new ListBoxItem() { Content = FindResource(key) as string, IsEnabled = false });
            this.uiBreadcrumb.Items.Add(new ListBoxItem() { Content = FindResource("localSelectClients") as string, IsEnabled = false });
            this.uiBreadcrumb.Items.Add(new ListBoxItem() { Content = FindResource("localScheduleTask") as string, Tag = "Last", IsEnabled = false });
        }

        private void SetDefaultVisiblityAndStartingPoint()
        {
            this.uiBackButton.Visibility = Visibility.Visible;
            this.uiNextButton.Visibility = Visibility.Visible;

            // Back and Next are made visible first; the SelectionChanged raised by the move then
            // swaps Next for Finish if the step reached is the last.
            MoveNext(1);
        }

        void BreadCrumbItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Selects the clicked crumb directly and marks the press handled, so the list box does
            // not apply its own mouse selection.
            this.uiBreadcrumb.SelectedItem = sender as ListBoxItem;
            e.Handled = true;
        }

        void uiBreadcrumb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // On the last crumb, Finish replaces Next, and Start appears only for operations that
            // set _useStart.
            if (this.uiBreadcrumb.SelectedIndex == this.uiBreadcrumb.Items.Count - 1)
            {
                this.uiNextButton.Visibility = Visibility.Collapsed;
                this.uiFinishButton.Visibility = Visibility.Visible;
                this.uiStartButton.Visibility = _useStart ? Visibility.Visible : Visibility.Collapsed;
            }
            else
            {
                this.uiNextButton.Visibility = Visibility.Visible;
                this.uiFinishButton.Visibility = Visibility.Collapsed;
                this.uiStartButton.Visibility = Visibility.Collapsed;
            }

            // Back at item 0 the wizard closes: any task edit is ended, every button hides and the
            // step crumbs are removed. This block runs after the one above, so it wins when only
            // item 0 remains.
            if (this.uiBreadcrumb.SelectedIndex == 0)
            {
				((MainWindow)App.Instance.MainWindow).EndUpdateTaskIfEditing();

                this.uiNextButton.Visibility = Visibility.Collapsed;
                this.uiBackButton.Visibility = Visibility.Collapsed;
                this.uiFinishButton.Visibility = Visibility.Collapsed;
                this.uiStartButton.Visibility = Visibility.Collapsed;
                RemoveBreadCrumbItems();
            }
        }

        void uiBackButton_Click(object sender, RoutedEventArgs e)
        {
            this.MoveBack(1);
        }

        void uiNextButton_Click(object sender, RoutedEventArgs e)
        {
            this.MoveNext(1);
        }

        void uiFinishButton_Click(object sender, RoutedEventArgs e)
        {
            // Returning to index 0 lets SelectionChanged end editing and remove the steps; the
            // buttons are then collapsed here as well.
            this.uiBreadcrumb.SelectedIndex = 0;
            this.uiBackButton.Visibility = Visibility.Collapsed;
            this.uiNextButton.Visibility = Visibility.Collapsed;
            this.uiFinishButton.Visibility = Visibility.Collapsed;
            this.uiStartButton.Visibility = Visibility.Collapsed;
        }

        void uiStartButton_Click(object sender, RoutedEventArgs e)
        {
            // Validates the page currently shown in the switcher and marks the click handled if
            // the check fails.
            if (sender != this.uiStartButton)
                return;

            var index = this.uiViewSwitcher.SelectedIndex;

            // Pages that do not implement IValidatePage are never blocked.
            var view = this.uiViewSwitcher.Children[index] as IValidatePage;

            if (view == null)
                return;

            if (view.Validate() == false)
                e.Handled = true;
        }

        private void MoveNext(int MoveOffset)
        {
            if (this.uiBreadcrumb.SelectedIndex < this.uiBreadcrumb.Items.Count)
            {
                // Looks at the crumb about to be entered and skips an "Info" crumb by adding one
                // to the offset; from 0 with offset 1, an Info crumb at 1 makes the move land on
                // 2. The crumb reached is then enabled.
                var listBoxItem = this.uiBreadcrumb.Items[this.uiBreadcrumb.SelectedIndex + MoveOffset] as ListBoxItem;
                if (listBoxItem != null && listBoxItem.Tag as string == "Info")
                    MoveOffset++;

                this.uiBreadcrumb.SelectedIndex += MoveOffset;
                (this.uiBreadcrumb.SelectedItem as ListBoxItem).IsEnabled = true;
            }
            else
            {
                this.uiBreadcrumb.SelectedIndex = this.uiBreadcrumb.Items.Count;
            }
        }

        private void MoveBack(int MoveOffset)
        {
            // A disabled crumb just behind the current one is stepped over. In the wipe wizard,
            // Back from index 2 finds the never-enabled Info crumb at 1 and goes to 0, closing the
            // wizard through SelectionChanged; in the power wizard the crumb at 1 was enabled, so
            // Back from 2 goes to 1.
            if (this.uiBreadcrumb.SelectedIndex > 1)
            {
                if ((this.uiBreadcrumb.Items[this.uiBreadcrumb.SelectedIndex - 1] as ListBoxItem).IsEnabled == false)
                    MoveOffset++;

                this.uiBreadcrumb.SelectedIndex -= MoveOffset;
            }
            else if (this.uiBreadcrumb.SelectedIndex > 0)
            {
                // From the first step, Back returns to item 0 and clears the steps, hiding Back
                // and Next rather than collapsing them.
                this.uiBreadcrumb.SelectedIndex -= MoveOffset;
                RemoveBreadCrumbItems();
                this.uiBreadItemWelcome.Tag = "Single";
                this.uiBackButton.Visibility = Visibility.Hidden;
                this.uiNextButton.Visibility = Visibility.Hidden;
            }
            else
            {
                this.uiBreadcrumb.SelectedIndex = 0;
            }
        }

        private void RemoveBreadCrumbItems()
        {
            // "Single" marks item 0 as standing alone; the operation handlers set it to "First"
            // once steps follow it.
            this.uiBreadItemWelcome.Tag = "Single";

            // Removes from the highest index down to 1 so each removal leaves the lower positions
            // unchanged; item 0 is never removed, and at most four step items are cleared.
            if (this.uiBreadcrumb.Items.Count > 4)
                this.uiBreadcrumb.Items.RemoveAt(4);

            if (this.uiBreadcrumb.Items.Count > 3)
                this.uiBreadcrumb.Items.RemoveAt(3);

            if (this.uiBreadcrumb.Items.Count > 2)
                this.uiBreadcrumb.Items.RemoveAt(2);

            if (this.uiBreadcrumb.Items.Count > 1)
                this.uiBreadcrumb.Items.RemoveAt(1);
        }

        /// <summary>
        /// Our next and finish buttons do not have command binding, so we need to validate in the
        /// normal back/next/finish logic.
        /// </summary>
        private void WizardButtons_PreviewMouseDown(object sender, RoutedEventArgs e)
        {
            var button = sender as ControlLibrary.Controls.BasicControls.Torritix_Button;

            if (button == null)
            {
                return;
            }

            // Only Next and Finish, as tested by In, reach the page check, and they skip it while
            // Start is visible; Back is never validated.
            if (uiStartButton.Visibility != System.Windows.Visibility.Visible && button.In(uiNextButton, uiFinishButton))
            {
                var index = this.uiViewSwitcher.SelectedIndex;

                var view = this.uiViewSwitcher.Children[index] as IValidatePage;

                if (view == null)
                    return;

                // Setting Handled stops the Next or Finish navigation handler that was registered
                // after this one.
                if (view.Validate() == false)
                    e.Handled = true;
            }
        }

        #region uiViewSwitcher_ViewSwitchStart / End

        private void uiViewSwitcher_ViewSwitchStart(object sender, RoutedEventArgs e)
        {
            // Flags the application as busy for the length of a view switch; ViewSwitchEnd clears
            // the flag.
            App.Instance.IsWorking = true;
        }

        private void uiViewSwitcher_ViewSwitchEnd(object sender, RoutedEventArgs e)
        {
            App.Instance.IsWorking = false;
        }

        #endregion
    }
}
