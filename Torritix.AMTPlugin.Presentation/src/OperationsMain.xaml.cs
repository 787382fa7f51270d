/*
 * Drives the operations wizard. Each operation button on the selection view puts a view model on
 * the main window, fills the breadcrumb list with that operation's steps and replaces every view
 * switcher page after the first. Back, Next and Finish move the breadcrumb selection, and
 * SelectionChanged picks which buttons show from the new index. Breadcrumb item 0 is never
 * removed, while later items are dropped whenever the wizard returns to 0. Next and Finish first
 * ask the current page to validate, and a failed validation stops the move.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ControlLibrary.Controls.BasicControls;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.ExtensionMethods;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.UserControls.Screens;
using Torritix.AMTPlugin.Presentation.ViewModels;

namespace Torritix.AMTPlugin.Presentation {
    
    
    /// <summary>
    /// OperationsMain
    /// </summary>
    public partial class OperationsMain : UserControl {
        
        /// <summary>
        /// Main window holding the shared ViewModel, client list and edit-mode task; stays null in
        /// the designer, where the constructor returns before assigning it.
        /// </summary>
        private MainWindow win;
        
        /// <summary>
        /// True only for the KVM flow. Then the last step shows Start, and
        /// WizardButtons_PreviewMouseDown skips validation while Start is visible.
        /// </summary>
        private bool _useStart;
        
        /// <summary>
        /// OperationsMain Constructor
        /// </summary>
        public OperationsMain() {
            this.InitializeComponent();
            
            // Validation handlers are attached before the navigation handlers, so they run first
            // for each click. WPF does not call += handlers for an event already marked handled,
            // so a failed validation keeps the later handlers from moving the wizard.
            this.uiBackButton.Click += new System.Windows.RoutedEventHandler(this.WizardButtons_PreviewMouseDown);
            this.uiNextButton.Click += new System.Windows.RoutedEventHandler(this.WizardButtons_PreviewMouseDown);
            this.uiFinishButton.Click += new System.Windows.RoutedEventHandler(this.WizardButtons_PreviewMouseDown);
            
            this.uiBackButton.Click += new System.Windows.RoutedEventHandler(this.uiBackButton_Click);
            this.uiNextButton.Click += new System.Windows.RoutedEventHandler(this.uiNextButton_Click);
            this.uiFinishButton.Click += new System.Windows.RoutedEventHandler(this.uiFinishButton_Click);
            this.uiStartButton.Click += new System.Windows.RoutedEventHandler(this.uiStartButton_Click);
            this.uiBreadcrumb.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this.uiBreadcrumb_SelectionChanged);
            
            // Each operation button on the selection view starts its own wizard flow.
            this.uiSelection.uiOpsPowerManageButton.Click += new System.Windows.RoutedEventHandler(this.uiOpsPowerManageButton_Click);
            this.uiSelection.uiOpsKvmConnectButton.Click += new System.Windows.RoutedEventHandler(this.uiOpsKvmConnectButton_Click);
            this.uiSelection.uiWipeClientDiskCheckbox.Click += new System.Windows.RoutedEventHandler(this.Checked);
            this.uiSelection.uiScheduleWipeClientDiskButton.Click += new System.Windows.RoutedEventHandler(this.uiScheduleWipeClientDiskButton_Click);
            this.uiSelection.uiRetrieveWipeClientDiskButton.Click += new System.Windows.RoutedEventHandler(this.uiRetrieveWipeClientDiskButton_Click);
            
            // In the designer the metadata default of IsInDesignMode is true, so construction
            // stops before the running application's main window is read.
            if((bool)System.ComponentModel.DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(System.Windows.DependencyObject)).DefaultValue)
            {
                return ;
            }
            
            this.win = ((Torritix.AMTPlugin.Presentation.MainWindow)(global::System.Windows.Application.Current.MainWindow));
            this.Loaded += new System.Windows.RoutedEventHandler(this.OperationsMain_Loaded);
        }
        
        private void OperationsMain_Loaded(object sender, RoutedEventArgs e) {
            // Loading while hidden puts the wizard back on step 0; if it was elsewhere,
            // SelectionChanged also runs its index-0 cleanup.
            if (!this.IsVisible) {
                this.uiBreadcrumb.SelectedIndex = 0;
            }
        }
        
        public void uiRetrieveWipeClientDiskButton_Click(object sender, RoutedEventArgs e) {
            // In edit mode the task being edited is reused; otherwise a new task is created for
            // the view model.
            RetrieveHdd task = this.win.TaskEditMode ? this.win.TaskForEdit as RetrieveHdd : new RetrieveHdd();
            this.win.ViewModel = new RetrieveWipeDataModel(task, this.win.Clients);
            
            this.ResetBreadCrumbs();
            // Items start disabled and MoveNext enables each one as it is reached. The Info item
            // is skipped by MoveNext, so the flow opens on client selection.
            this.uiBreadcrumb.Items.Add(new ListBoxItem { Content = this.FindResource("localOpsWipeDisk") as string, Tag = "Info", IsEnabled = false });
            this.uiBreadcrumb.Items.Add(new ListBoxItem { Content = this.FindResource("localSelectClients") as string, IsEnabled = false });
            this.uiBreadcrumb.Items.Add(new ListBoxItem { Content = this.FindResource("localWipeReport") as string, Tag = "Last", IsEnabled = false });
            this.WirePreviewMouseDown(this.uiBreadcrumb.Items);
            this.uiBreadItemWelcome.Tag = "First";
            
            // Child 0 is kept and the rest replaced, giving one page per breadcrumb item, with an
            // empty UserControl at the Info item's index.
            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);
            this.uiViewSwitcher.Children.Add(new UserControl());
            this.uiViewSwitcher.Children.Add(new ReportHdd2());
            this.uiViewSwitcher.Children.Add(new ReportHdd3());
            
            this._useStart = false;
            // From index 0, MoveNext(1) finds the Info item at index 1 and steps 2, landing on
            // client selection at index 2.
            this.SetDefaultVisiblityAndStartingPoint();
        }
        
        public void uiScheduleWipeClientDiskButton_Click(object sender, RoutedEventArgs e) {
            Data.Tasks.WipeHdd task = this.win.TaskEditMode ? this.win.TaskForEdit as Data.Tasks.WipeHdd : new Data.Tasks.WipeHdd();
            this.win.ViewModel = new WipeHddModel(task, this.win.Clients);
            
            this.ResetBreadCrumbs();
            // Same three-step layout as the retrieve flow, but ending with task scheduling instead
            // of the report.
            this.uiBreadcrumb.Items.Add(new ListBoxItem { Content = this.FindResource("localOpsWipeDisk") as string, Tag = "Info", IsEnabled = false });
            this.uiBreadcrumb.Items.Add(new ListBoxItem { Content = this.FindResource("localSelectClients") as string, IsEnabled = false });
            this.uiBreadcrumb.Items.Add(new ListBoxItem { Content = this.FindResource("localScheduleTask") as string, Tag = "Last", IsEnabled = false });
            this.WirePreviewMouseDown(this.uiBreadcrumb.Items);
            this.uiBreadItemWelcome.Tag = "First";
            
            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);
            this.uiViewSwitcher.Children.Add(new UserControl());
            this.uiViewSwitcher.Children.Add(new WipeHdd2());
            this.uiViewSwitcher.Children.Add(new WipeHdd3());
            
            this._useStart = false;
            this.SetDefaultVisiblityAndStartingPoint();
        }
        
        public void uiOpsKvmConnectButton_Click(object sender, RoutedEventArgs e) {
            this.win.ViewModel = new EstablishKVMSessionModel(this.win.Clients);
            
            this.ResetBreadCrumbs();
            // Only two steps, so client selection is also the last one. There SelectionChanged
            // shows Finish and, because _useStart is set, Start.
            this.uiBreadcrumb.Items.Add(new ListBoxItem { Content = this.FindResource("localOpsKvmSession") as string, Tag = "Info", IsEnabled = false });
            this.uiBreadcrumb.Items.Add(new ListBoxItem { Content = this.FindResource("localSelectClients") as string, IsEnabled = false, Tag = "Last" });
            this.WirePreviewMouseDown(this.uiBreadcrumb.Items);
            this.uiBreadItemWelcome.Tag = "First";
            
            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);
            this.uiViewSwitcher.Children.Add(new UserControl());
            this.uiViewSwitcher.Children.Add(new EstablishKVMSession2());
            
            this._useStart = true;
            this.SetDefaultVisiblityAndStartingPoint();
        }
        
        public void uiOpsPowerManageButton_Click(object sender, RoutedEventArgs e) {
            ManagePower task = this.win.TaskEditMode ? this.win.TaskForEdit as ManagePower : new ManagePower();
            this.win.ViewModel = new PowerManagementModel(task, this.win.Clients);
            
            this.ResetBreadCrumbs();
            // No Info item here, so MoveNext(1) lands on index 1 and the PowerManagement page is a
            // real first step.
            this.BuildDefaultBreadCrumbs("localOpsPowerManagement");
            this.WirePreviewMouseDown(this.uiBreadcrumb.Items);
            this.uiBreadItemWelcome.Tag = "First";
            
            this.uiViewSwitcher.Children.RemoveRange(1, this.uiViewSwitcher.Children.Count - 1);
            this.uiViewSwitcher.Children.Add(new PowerManagement());
            this.uiViewSwitcher.Children.Add(new PowerManagement2());
            this.uiViewSwitcher.Children.Add(new PowerManagement3());
            
            this._useStart = false;
            this.SetDefaultVisiblityAndStartingPoint();
        }
        
        private void ResetBreadCrumbs() {
            // If the selection was elsewhere, moving to 0 lets SelectionChanged end any edit and
            // hide the buttons before the items are removed.
            this.uiBreadcrumb.SelectedIndex = 0;
            this.RemoveBreadCrumbItems();
        }
        
        private void WirePreviewMouseDown(ItemCollection listBoxItems) {
            foreach (ListBoxItem item in listBoxItems) {
                // Lets a click on any step already reached select it directly; items that are
                // still disabled get no mouse input.
                item.PreviewMouseDown += new MouseButtonEventHandler(this.BreadCrumbItem_PreviewMouseDown);
            }
        }
        
        private void BuildDefaultBreadCrumbs(string key) {
            // Three steps without an Info item: the operation page, client selection, then
            // scheduling.
            this.uiBreadcrumb.Items.Add(new ListBoxItem { Content = this.FindResource(key) as string, IsEnabled = false });
            this.uiBreadcrumb.Items.Add(new ListBoxItem { Content = this.FindResource("localSelectClients") as string, IsEnabled = false });
            this.uiBreadcrumb.Items.Add(new ListBoxItem { Content = this.FindResource("localScheduleTask") as string, Tag = "Last", IsEnabled = false });
        }
        
        private void SetDefaultVisiblityAndStartingPoint() {
            this.uiBackButton.Visibility = Visibility.Visible;
            this.uiNextButton.Visibility = Visibility.Visible;
            this.MoveNext(1);
        }
        
        private void BreadCrumbItem_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
            // Marking the event handled stops the ListBox's own mouse selection, so the selection
            // is set only here.
            this.uiBreadcrumb.SelectedItem = sender as ListBoxItem;
            e.Handled = true;
        }
        
        private void uiBreadcrumb_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Example: with four items (0 to 3), index 3 shows Finish instead of Next.
            if (this.uiBreadcrumb.SelectedIndex == this.uiBreadcrumb.Items.Count - 1) {
                this.uiNextButton.Visibility = Visibility.Collapsed;
                this.uiFinishButton.Visibility = Visibility.Visible;
                this.uiStartButton.Visibility = this._useStart ? Visibility.Visible : Visibility.Collapsed;
            } else {
                this.uiNextButton.Visibility = Visibility.Visible;
                this.uiFinishButton.Visibility = Visibility.Collapsed;
                this.uiStartButton.Visibility = Visibility.Collapsed;
            }
            
            // Index 0 overrides the above: it ends any task edit on the main window, hides every
            // wizard button and drops the operation's breadcrumb items.
            if (this.uiBreadcrumb.SelectedIndex == 0) {
                ((MainWindow)App.Instance.MainWindow).EndUpdateTaskIfEditing();
                this.uiNextButton.Visibility = Visibility.Collapsed;
                this.uiBackButton.Visibility = Visibility.Collapsed;
                this.uiFinishButton.Visibility = Visibility.Collapsed;
                this.uiStartButton.Visibility = Visibility.Collapsed;
                this.RemoveBreadCrumbItems();
            }
        }
        
        private void uiBackButton_Click(object sender, RoutedEventArgs e) {
            this.MoveBack(1);
        }
        
        private void uiNextButton_Click(object sender, RoutedEventArgs e) {
            this.MoveNext(1);
        }
        
        private void uiFinishButton_Click(object sender, RoutedEventArgs e) {
            // Returning to 0 triggers the SelectionChanged cleanup, which ends editing and removes
            // the operation's items.
            this.uiBreadcrumb.SelectedIndex = 0;
            this.uiBackButton.Visibility = Visibility.Collapsed;
            this.uiNextButton.Visibility = Visibility.Collapsed;
            this.uiFinishButton.Visibility = Visibility.Collapsed;
            this.uiStartButton.Visibility = Visibility.Collapsed;
        }
        
        private void uiStartButton_Click(object sender, RoutedEventArgs e) {
            // Only clicks raised by the Start button itself are validated.
            if (sender != (object)this.uiStartButton) {
                return;
            }
            
            int selectedIndex = this.uiViewSwitcher.SelectedIndex;
            IValidatePage page = this.uiViewSwitcher.Children[selectedIndex] as IValidatePage;
            if (page == null) {
                return;
            }
            
            // A failed validation marks the click handled, so handlers that skip handled events do
            // not act on it.
            if (!page.Validate()) {
                e.Handled = true;
            }
        }
        
        private void MoveNext(int MoveOffset) {
            // Steps one further when the target is an Info item, and enables the item reached so
            // it can be clicked later. Example: from 0 with items welcome, Info, client selection
            // and report, index 1 is Info, so the offset becomes 2 and index 2 is selected.
            if (this.uiBreadcrumb.SelectedIndex < this.uiBreadcrumb.Items.Count) {
                ListBoxItem nextItem = this.uiBreadcrumb.Items[this.uiBreadcrumb.SelectedIndex + MoveOffset] as ListBoxItem;
                if (nextItem != null && nextItem.Tag as string == "Info") {
                    MoveOffset++;
                }
                
                this.uiBreadcrumb.SelectedIndex += MoveOffset;
                (this.uiBreadcrumb.SelectedItem as ListBoxItem).IsEnabled = true;
            } else {
                this.uiBreadcrumb.SelectedIndex = this.uiBreadcrumb.Items.Count;
            }
        }
        
        private void MoveBack(int MoveOffset) {
            // Above index 1, a disabled previous item (the Info step) is skipped too. From client
            // selection at index 2 in either wipe flow the offset becomes 2 and the wizard returns
            // to 0.
            if (this.uiBreadcrumb.SelectedIndex > 1) {
                if (!(this.uiBreadcrumb.Items[this.uiBreadcrumb.SelectedIndex - 1] as ListBoxItem).IsEnabled) {
                    MoveOffset++;
                }
                
                this.uiBreadcrumb.SelectedIndex -= MoveOffset;
            } else if (this.uiBreadcrumb.SelectedIndex > 0) {
                // From index 1 the wizard goes back to 0, drops the extra items and hides Back and
                // Next.
                this.uiBreadcrumb.SelectedIndex -= MoveOffset;
                this.RemoveBreadCrumbItems();
                this.uiBreadItemWelcome.Tag = "Single";
                this.uiBackButton.Visibility = Visibility.Hidden;
                this.uiNextButton.Visibility = Visibility.Hidden;
            } else {
                this.uiBreadcrumb.SelectedIndex = 0;
            }
        }
        
        private void RemoveBreadCrumbItems() {
            this.uiBreadItemWelcome.Tag = "Single";
            
            // Removes from the highest index down so earlier removals don't shift the later ones.
            // Item 0 always stays, and up to five items are handled.
            if (this.uiBreadcrumb.Items.Count > 4) {
                this.uiBreadcrumb.Items.RemoveAt(4);
            }
            if (this.uiBreadcrumb.Items.Count > 3) {
                this.uiBreadcrumb.Items.RemoveAt(3);
            }
            if (this.uiBreadcrumb.Items.Count > 2) {
                this.uiBreadcrumb.Items.RemoveAt(2);
            }
            if (this.uiBreadcrumb.Items.Count > 1) {
                this.uiBreadcrumb.Items.RemoveAt(1);
            }
        }
        
        private void WizardButtons_PreviewMouseDown(object sender, RoutedEventArgs e) {
            // Despite its name, this runs on Click, ahead of the navigation handlers.
            Torritix_Button button = sender as Torritix_Button;
            if (button == null) {
                return;
            }
            
            // While Start is visible (the last KVM step), Finish closes without validation here;
            // Start validates on its own.
            if (this.uiStartButton.Visibility == Visibility.Visible) {
                return;
            }
            
            // Back never validates, so a page can always be left backwards.
            if (!button.In(new Torritix_Button[] { this.uiNextButton, this.uiFinishButton })) {
                return;
            }
            
            int selectedIndex = this.uiViewSwitcher.SelectedIndex;
            // The page at the switcher's current index is asked to validate; pages that are not
            // IValidatePage always pass.
            IValidatePage page = this.uiViewSwitcher.Children[selectedIndex] as IValidatePage;
            if (page == null) {
                return;
            }
            
            if (!page.Validate()) {
                e.Handled = true;
            }
        }
        
        private void uiViewSwitcher_ViewSwitchStart(object sender, RoutedEventArgs e) {
            // Flags the application as busy for the length of a page transition, until
            // ViewSwitchEnd clears it.
            App.Instance.IsWorking = true;
        }
        
        private void uiViewSwitcher_ViewSwitchEnd(object sender, RoutedEventArgs e) {
            App.Instance.IsWorking = false;
        }
        
        private void Checked(object sender, RoutedEventArgs e) {
        }
    }
}
