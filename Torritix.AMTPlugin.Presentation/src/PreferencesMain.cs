/*
 * Runs the preferences area as a breadcrumb-driven wizard over a view switcher whose first child
 * is the preference selection screen. Each preference button follows the same steps: it sets the
 * main window's ViewModel, adds a disabled breadcrumb item for the screen, and keeps only the
 * switcher's first child before adding the new screen. It then calls
 * SetDefaultVisiblityAndStartingPoint, which moves the breadcrumb to index 1. The Back, Next,
 * Finish and Save buttons, and the breadcrumb items themselves, change the breadcrumb's selected
 * index. uiBreadcrumb_SelectionChanged reacts to every change by setting button visibility, and it
 * strips the breadcrumb back to its first item whenever index 0 is selected.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using ControlLibrary.Controls.BasicControls;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.UserControls.Screens;
using ViewModels = Torritix.AMTPlugin.Presentation.ViewModels;

namespace Torritix.AMTPlugin.Presentation
{
    public partial class PreferencesMain : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Main window whose ViewModel each preference handler replaces. It stays null in the
        /// designer, because the constructor returns before assigning it.
        /// </summary>
        private MainWindow win;

        public PreferencesMain()
        {
            InitializeComponent();

            uiBackButton.Click += WizardButtons_PreviewMouseDown;
            uiNextButton.Click += WizardButtons_PreviewMouseDown;
            uiFinishButton.Click += WizardButtons_PreviewMouseDown;

            uiBackButton.Click += uiBackButton_Click;
            uiNextButton.Click += uiNextButton_Click;
            uiFinishButton.Click += uiFinishButton_Click;
            uiSaveButton.Click += uiSaveButton_Click;
            uiBreadcrumb.SelectionChanged += uiBreadcrumb_SelectionChanged;

            uiSelection.uiPrefsDatabasePasswordsButton.Click += uiPrefsDatabasePasswordsButton_Click;
            uiSelection.uiPrefsKvmSessionButton.Click += uiPrefsKvmSessionButton_Click;
            uiSelection.uiPrefsLoggingButton.Click += uiPrefsLoggingButton_Click;
            uiSelection.uiPrefsTaskQueueButton.Click += uiPrefsTaskQueueButton_Click;
            uiSelection.uiPrefsDiscoverSystemsButton.Click += uiPrefsDiscoverSystemsButton_Click;
            uiSelection.uiPrefsCertificateButton.Click += uiPrefsCertificateButton_Click;

            // In the designer there is no real main window, so construction stops after the event
            // wiring and before the MainWindow cast and the Loaded subscription.
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
            {
                return;
            }

            win = (MainWindow)Application.Current.MainWindow;
            this.Loaded += PreferencesMain_Loaded;
        }

        /// <summary>
        /// ButtonclickEvent for Certificate button
        /// Adds a CertificateScreen into viewCenter
        /// </summary>
        private void uiPrefsCertificateButton_Click(object sender, RoutedEventArgs e)
        {
            ResetBreadCrumbs();

            // The new crumb starts disabled and is only enabled once MoveNext selects it. A
            // disabled WPF item receives no mouse input, so it cannot be clicked before then.
            uiBreadcrumb.Items.Add(new ListBoxItem() { Content = this.FindResource("localPrefsCertificate") as string, IsEnabled = false });
            this.WirePreviewMouseDown(uiBreadcrumb.Items);
            uiBreadItemWelcome.Tag = "First";
            // Keeps child 0, the selection screen, and drops any earlier preference screen, so the
            // new screen always sits at index 1. This requires the switcher to hold at least one
            // child.
            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);
            this.uiViewSwitcher.Children.Add(new UserControls.Screens.BuildCertificate());
            // With only the welcome crumb and this one present, MoveNext selects index 1, which is
            // the last index. SelectionChanged then hides Next and shows Finish and Save. The two
            // lines below hide Next again and Save, leaving only Back and Finish.
            SetDefaultVisiblityAndStartingPoint();
            uiNextButton.Visibility = Visibility.Hidden;
            uiSaveButton.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// ButtonclickEvent for Discover Systems button
        /// </summary>
        private void uiPrefsDiscoverSystemsButton_Click(object sender, RoutedEventArgs e)
        {
            ResetBreadCrumbs();
            // Finish checks for this model type, so on this screen Finish runs its update command
            // instead of returning straight to the start.
            win.ViewModel = new ViewModels.DiscoverSystemsModel(true);
            uiBreadcrumb.Items.Add(new ListBoxItem() { Content = this.FindResource("localPrefsDiscoverSystems") as string, IsEnabled = false });
            this.WirePreviewMouseDown(uiBreadcrumb.Items);
            uiBreadItemWelcome.Tag = "First";
            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);
            this.uiViewSwitcher.Children.Add(new UserControls.Screens.DiscoverSystems());
            SetDefaultVisiblityAndStartingPoint();
            uiNextButton.Visibility = Visibility.Hidden;
            uiSaveButton.Visibility = Visibility.Hidden;
        }

        private void PreferencesMain_Loaded(object sender, RoutedEventArgs e)
        {
            // If the control loads while not visible, index 0 is selected. Through
            // SelectionChanged this hides every wizard button and removes all crumbs after the
            // first.
            if (!this.IsVisible)
            {
                uiBreadcrumb.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// ButtonclickEvent for Task History button
        /// </summary>
        private void uiPrefsTaskQueueButton_Click(object sender, RoutedEventArgs e)
        {
            // Unlike the other handlers, this one does not call ResetBreadCrumbs first, so its
            // crumb is appended after whatever items the breadcrumb already holds.
            win.ViewModel = new ViewModels.TaskHistoryModel();

            uiBreadcrumb.Items.Add(new ListBoxItem() { Content = this.FindResource("localPrefsTaskQueue") as string, IsEnabled = false });
            this.WirePreviewMouseDown(uiBreadcrumb.Items);
            uiBreadItemWelcome.Tag = "First";
            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);
            this.uiViewSwitcher.Children.Add(new UserControls.Screens.TaskHistory());
            SetDefaultVisiblityAndStartingPoint();
        }

        /// <summary>
        /// ButtonclickEvent for Logging
        /// </summary>
        private void uiPrefsLoggingButton_Click(object sender, RoutedEventArgs e)
        {
            win.ViewModel = new ViewModels.LogLevelModel();

            uiBreadcrumb.Items.Add(new ListBoxItem() { Content = this.FindResource("localPrefsLogging") as string, IsEnabled = false });
            this.WirePreviewMouseDown(uiBreadcrumb.Items);
            uiBreadItemWelcome.Tag = "First";
            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);
            this.uiViewSwitcher.Children.Add(new UserControls.Screens.LogLevelScreen());
            SetDefaultVisiblityAndStartingPoint();
        }

        private void uiPrefsDatabasePasswordsButton_Click(object sender, RoutedEventArgs e)
        {
            ResetBreadCrumbs();
            win.ViewModel = new ViewModels.DataStorageModel(true);
            uiBreadcrumb.Items.Add(new ListBoxItem() { Content = this.FindResource("localPrefsDbAndPwd") as string, IsEnabled = false });
            this.WirePreviewMouseDown(uiBreadcrumb.Items);
            uiBreadItemWelcome.Tag = "First";
            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);
            this.uiViewSwitcher.Children.Add(new UserControls.Screens.DataStorage());
            SetDefaultVisiblityAndStartingPoint();
        }

        /// <summary>
        /// uiPrefsKvmSessionButton_Click
        /// ButtonclickEvent for Kvm Session
        /// </summary>
        private void uiPrefsKvmSessionButton_Click(object sender, RoutedEventArgs e)
        {
            ResetBreadCrumbs();

            uiBreadcrumb.Items.Add(new ListBoxItem() { Content = this.FindResource("localConfigKvmSession") as string, IsEnabled = false });
            this.WirePreviewMouseDown(uiBreadcrumb.Items);
            uiBreadItemWelcome.Tag = "First";
            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);
            this.uiViewSwitcher.Children.Add(new UserControls.Screens.KVMSessionConfiguration());
            // Here the ViewModel is assigned after the screen is added to the switcher, whereas
            // the other handlers assign it before.
            win.ViewModel = new ViewModels.KVMSessionConfigurationModel();
            SetDefaultVisiblityAndStartingPoint();
        }

        /// <summary>
        /// Setting index 0 also fires SelectionChanged, which already removes the extra crumbs. The
        /// explicit RemoveBreadCrumbItems call still clears them if the index was already 0 and no
        /// event fired.
        /// </summary>
        private void ResetBreadCrumbs()
        {
            uiBreadcrumb.SelectedIndex = 0;
            RemoveBreadCrumbItems();
        }

        /// <summary>
        /// WirePreviewMouseDown
        /// Called when you enter a new screen.
        /// </summary>
        /// <param name="listBoxItems">ItemControlCollection collection</param>
        private void WirePreviewMouseDown(ItemCollection listBoxItems)
        {
            // Subscribes every item currently in the collection, not just the newly added one.
            foreach (ListBoxItem lbItem in listBoxItems)
            {
                lbItem.PreviewMouseDown += BreadCrumbItem_PreviewMouseDown;
            }
        }

        /// <summary>
        /// resets buttons visiblity
        /// Move a screen next, and move onces currently in next slot. (if set is 1 then
        /// it moves one screen next and the new screen is move 1 next also, basiclly Only do next 1 time)
        /// </summary>
        private void SetDefaultVisiblityAndStartingPoint()
        {
            // Both buttons are made visible first, so the SelectionChanged raised inside MoveNext
            // has the final say on Next.
            uiBackButton.Visibility = Visibility.Visible;
            uiNextButton.Visibility = Visibility.Visible;
            MoveNext(1);
        }

        /// <summary>
        /// ButtonclickEvent for breadcrumb item pressed.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">MouseButtonEventArgs</param>
        private void BreadCrumbItem_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Clicking a crumb selects it directly, and marking the event handled stops the
            // ListBox's own mouse-down handling.
            uiBreadcrumb.SelectedItem = (sender as ListBoxItem);
            e.Handled = true;
        }

        /// <summary>
        /// Called when breadcrumb.SelectedItem is not equal to what it previous was.
        /// </summary>
        private void uiBreadcrumb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The last-index check runs first and the index-0 check second, so index 0 wins. For
            // example, with only the welcome crumb present, index 0 is also the last index: the
            // first branch shows Finish and Save, and the second hides them again.
            if (uiBreadcrumb.SelectedIndex == uiBreadcrumb.Items.Count - 1)
            {
                uiNextButton.Visibility = Visibility.Hidden;
                uiFinishButton.Visibility = Visibility.Visible;
                uiSaveButton.Visibility = Visibility.Visible;
            }
            else
            {
                uiNextButton.Visibility = Visibility.Visible;
                uiFinishButton.Visibility = Visibility.Hidden;
                uiSaveButton.Visibility = Visibility.Hidden;
            }

            if (uiBreadcrumb.SelectedIndex == 0)
            {
                uiNextButton.Visibility = Visibility.Hidden;
                uiBackButton.Visibility = Visibility.Hidden;
                uiFinishButton.Visibility = Visibility.Hidden;
                uiSaveButton.Visibility = Visibility.Hidden;
                RemoveBreadCrumbItems();
            }
        }

        // Wizard buttons Back Next Main uiFinishButton
        private void uiBackButton_Click(object sender, RoutedEventArgs e)
        {
            MoveBack(1);
        }

        private void uiNextButton_Click(object sender, RoutedEventArgs e)
        {
            MoveNext(1);
        }

        private void uiFinishButton_Click(object sender, RoutedEventArgs e)
        {
            // For the discover systems screen, the wizard only returns to the start if the update
            // leaves at least one selected client. Otherwise the user stays on that screen with
            // the buttons unchanged.
            var disVm = win.ViewModel as ViewModels.DiscoverSystemsModel;
            if (disVm != null)
            {
                disVm.UpdateSystemsCommand.Execute(null);
                if (disVm.SelectedClients.Count > 0)
                {
                    uiBreadcrumb.SelectedIndex = 0;
                    uiBackButton.Visibility = Visibility.Hidden;
                    uiNextButton.Visibility = Visibility.Hidden;
                    uiFinishButton.Visibility = Visibility.Hidden;
                    uiSaveButton.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                uiBreadcrumb.SelectedIndex = 0;
                uiBackButton.Visibility = Visibility.Hidden;
                uiNextButton.Visibility = Visibility.Hidden;
                uiFinishButton.Visibility = Visibility.Hidden;
                uiSaveButton.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// When uiSaveButton Is clicked, this check to see if anything is needed to be validated
        /// </summary>
        private void uiSaveButton_Click(object sender, RoutedEventArgs e)
        {
            // The switcher's own selected index picks the screen to validate. Screens that do not
            // implement IValidatePage are saved without any check.
            int index = uiViewSwitcher.SelectedIndex;
            var uc = this.uiViewSwitcher.Children[index] as IValidatePage;

            if (uc == null)
            {
                return;
            }

            if (!uc.Validate())
            {
                // A failed validation marks the click as handled, so later handlers on the route
                // that skip handled events do not run.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Looks ahead by the offset and steps one further when that item is tagged "Info". For
        /// example, from index 1 with item 2 tagged "Info", the offset becomes 2 and index 3 is
        /// selected and enabled.
        /// </summary>
        private void MoveNext(int MoveOffset)
        {
            if (uiBreadcrumb.SelectedIndex < uiBreadcrumb.Items.Count)
            {
                //Skip info tab.
                ListBoxItem item = uiBreadcrumb.Items[uiBreadcrumb.SelectedIndex + MoveOffset] as ListBoxItem;

                if (item != null && item.Tag as string == "Info")
                {
                    MoveOffset++;
                }

                //Move to item calculated above.
                uiBreadcrumb.SelectedIndex += MoveOffset;
                (uiBreadcrumb.SelectedItem as ListBoxItem).IsEnabled = true;
            }
            else
            {
                uiBreadcrumb.SelectedIndex = uiBreadcrumb.Items.Count;
            }
        }

        private void MoveBack(int MoveOffset)
        {
            // Beyond index 1, a disabled previous crumb is skipped. For example, at index 3 with
            // item 2 disabled, the offset becomes 2 and the selection goes back to index 1.
            if (uiBreadcrumb.SelectedIndex > 1)
            {
                if ((uiBreadcrumb.Items[uiBreadcrumb.SelectedIndex - 1] as ListBoxItem).IsEnabled == false)
                {
                    MoveOffset++;
                }

                uiBreadcrumb.SelectedIndex -= MoveOffset;
            }
            else if (uiBreadcrumb.SelectedIndex > 0)
            {
                // Going back from index 1 returns to the welcome crumb and tears the wizard down
                // to its starting state.
                uiBreadcrumb.SelectedIndex -= MoveOffset;
                RemoveBreadCrumbItems();
                uiBreadItemWelcome.Tag = "Single";
                uiBackButton.Visibility = Visibility.Collapsed;
                uiNextButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                uiBreadcrumb.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Items are removed from the highest index down, so each RemoveAt leaves the lower indices
        /// in place. With five or fewer items, only item 0 remains.
        /// </summary>
        private void RemoveBreadCrumbItems()
        {
            uiBreadItemWelcome.Tag = "Single";

            if (uiBreadcrumb.Items.Count > 4)
            {
                uiBreadcrumb.Items.RemoveAt(4);
            }

            if (uiBreadcrumb.Items.Count > 3)
            {
                uiBreadcrumb.Items.RemoveAt(3);
            }

            if (uiBreadcrumb.Items.Count > 2)
            {
                uiBreadcrumb.Items.RemoveAt(2);
            }

            if (uiBreadcrumb.Items.Count > 1)
            {
                uiBreadcrumb.Items.RemoveAt(1);
            }
        }

        private void DispatchUIEvent(Action action)
        {
            // Queues the action asynchronously on the control's dispatcher at Loaded priority
            // rather than running it immediately.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, action);
        }

        private void WizardButtons_PreviewMouseDown(object sender, RoutedEventArgs e)
        {
        }

        private void uiViewSwitcher_ViewSwitchStart(object sender, RoutedEventArgs e)
        {
            // enter work state
            App.Instance.IsWorking = true;
        }

        private void uiViewSwitcher_ViewSwitchEnd(object sender, RoutedEventArgs e)
        {
            // leave work state
            App.Instance.IsWorking = false;
        }
    }
}
