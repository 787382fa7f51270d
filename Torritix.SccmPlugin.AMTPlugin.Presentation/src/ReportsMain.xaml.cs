using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ControlLibrary.Controls;
using ControlLibrary.Controls.BasicControls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Reports;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using System.ComponentModel;
using CodeReason.Reports;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation
{
  /// <summary>
  /// Interaction logic for ReportsMain.xaml
  /// </summary>
  public partial class ReportsMain : System.Windows.Controls.UserControl
  {
    #region Public Constructor
    /// <summary>
    ///     Default Constructor
    /// </summary>
    public ReportsMain()
    {
      this.InitializeComponent();

      // These handlers are added before the navigation handlers on purpose. If validation fails,
      // Handled is set, and WPF then skips the later Click handlers that were added without
      // handledEventsToo, so Next and Finish never move.
      this.uiBackButton.Click += new RoutedEventHandler(this.WizardButtons_PreviewMouseDown);
      this.uiNextButton.Click += new RoutedEventHandler(this.WizardButtons_PreviewMouseDown);
      this.uiFinishButton.Click += new RoutedEventHandler(this.WizardButtons_PreviewMouseDown);

      this.uiBackButton.Click += new RoutedEventHandler(this.uiBackButton_Click);
      this.uiNextButton.Click += new RoutedEventHandler(this.uiNextButton_Click);
      this.uiExportButton.Click += new RoutedEventHandler(uiExportButton_Click);
      this.uiFinishButton.Click += new RoutedEventHandler(this.uiFinishButton_Click);

      this.uiBreadcrumb.SelectionChanged += new SelectionChangedEventHandler(this.uiBreadcrumb_SelectionChanged);
      this.uiSelection.uiBatteryHealthRadio.Checked += new RoutedEventHandler(this.Radio_Checked);
      this.uiSelection.uiHardwareInventoryRadio.Checked += new RoutedEventHandler(this.Radio_Checked);
      this.uiSelection.uiPowerProfileRadio.Checked += new RoutedEventHandler(this.Radio_Checked);
      this.uiSelection.uiProvisioningRadio.Checked += new RoutedEventHandler(this.Radio_Checked);

      this.uiSelection.uiReportScheduleButton.Click += new RoutedEventHandler(uiReportScheduleButton_Click);
      this.uiSelection.uiReportRetrieveButton.Click += new RoutedEventHandler(uiReportRetrieveButton_Click);


      // MainWindow and the Loaded handler are wired only at run time, because the designer has no
      // MainWindow of that type to cast.
      if (!(bool)System.ComponentModel.DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
      {
        win = (MainWindow)Application.Current.MainWindow;

        this.Loaded += new RoutedEventHandler(this.ReportsMain_Loaded);
      }
    }
    #endregion
    #region ReportActions enum
    private enum ReportActions
    {
      NotSet,
      Schedule,
      Retrieve,
    }
    #endregion

    #region ReportType enum
    private enum ReportTypes
    {
      NotSet,
      BatteryHealth,
      HardwareInventory,
      PowerProfile,
      Provisioning,
    }
    #endregion

    #region Private Fields
    private MainWindow win;
    private ReportsMain.ReportTypes _selectedReportType;
    private ReportActions _selectedReportAction;
    #endregion

    #region IsExportEnabled
    public bool IsExportEnabled
    {
      get { return (bool)base.GetValue(IsExportEnabledProperty); }
      set { base.SetValue(IsExportEnabledProperty, value); }
    }

    public static readonly DependencyProperty IsExportEnabledProperty =
        DependencyProperty.Register("IsExportEnabled", typeof(bool), typeof(ReportsMain), new UIPropertyMetadata(false));
   
    #endregion

    #region Reports
    private void ReportsMain_Loaded(object sender, RoutedEventArgs e)
    {
      // If the control loads while hidden, the wizard is put back on Welcome so it does not reopen
      // mid-flow.
      if (!this.IsVisible)
      {
        this.uiBreadcrumb.SelectedIndex = 0;
      }
    }

    #region Private Methods
    public void BatteryHealthReportSchedule()
    {
      SetReportViewModel(ReportTypes.BatteryHealth, true);
      this.ResetBreadCrumbs();
      this.BuildScheduleBreadCrumbs("localReportBatteryHealth");
      // Crumb clicks are wired after the crumbs are built, since only the new items exist at this
      // point.
      WirePreviewMouseDown(this.uiBreadcrumb.Items);
      this.uiBreadItemWelcome.Tag = "First";

      // Clear out the old usercontorls an add the ones for this page
      this.uiViewSwitcher.Children.RemoveRange(1, 3);
      this.uiViewSwitcher.Children.Add(new UserControl());
      this.uiViewSwitcher.Children.Add(new BatteryHealthReport());
      this.uiViewSwitcher.Children.Add(new BatteryHealthReport2());
      SetDefaultVisiblityAndStartingPoint();
    }
    public void BatteryHealthReportRetrieve()
    {
      SetReportViewModel(ReportTypes.BatteryHealth, false);
      this.ResetBreadCrumbs();
      this.BuildRetrieveBreadCrumbs("localReportBatteryHealth");
      WirePreviewMouseDown(this.uiBreadcrumb.Items);
      this.uiBreadItemWelcome.Tag = "First";

      // Clear out the old usercontorls an add the ones for this page
      this.uiViewSwitcher.Children.RemoveRange(1, 3);
      this.uiViewSwitcher.Children.Add(new UserControl());
      this.uiViewSwitcher.Children.Add(new BatteryHealthReport());
      this.uiViewSwitcher.Children.Add(new BatteryHealthReport3());
      SetDefaultVisiblityAndStartingPoint();
    }

   public void HardwareInventoryReportSchedule()
    {
      SetReportViewModel(ReportTypes.HardwareInventory, true);
      this.ResetBreadCrumbs();
      this.BuildScheduleBreadCrumbs("localReportHardwareInventory");
      WirePreviewMouseDown(this.uiBreadcrumb.Items);
      this.uiBreadItemWelcome.Tag = "First";

      // Clear out the old usercontorls an add the ones for this page
      this.uiViewSwitcher.Children.RemoveRange(1, 3);
      this.uiViewSwitcher.Children.Add(new UserControl());
      this.uiViewSwitcher.Children.Add(new HardwareInventoryReport());
      this.uiViewSwitcher.Children.Add(new HardwareInventoryReport2());
      SetDefaultVisiblityAndStartingPoint();
    }
    public void HardwareInventoryReportRetrieve()
    {
      SetReportViewModel(ReportTypes.HardwareInventory, false);
      this.ResetBreadCrumbs();
      this.BuildRetrieveBreadCrumbs("localReportHardwareInventory");
      WirePreviewMouseDown(this.uiBreadcrumb.Items);
      this.uiBreadItemWelcome.Tag = "First";

      // Clear out the old usercontorls an add the ones for this page
      this.uiViewSwitcher.Children.RemoveRange(1, 3);
      this.uiViewSwitcher.Children.Add(new UserControl());
      this.uiViewSwitcher.Children.Add(new HardwareInventoryReport());
      this.uiViewSwitcher.Children.Add(new HardwareInventoryReport3());
      SetDefaultVisiblityAndStartingPoint();
    }
    public void PowerProfileReportSchedule()
    {
      SetReportViewModel(ReportTypes.PowerProfile, true);
      this.ResetBreadCrumbs();
      this.BuildScheduleBreadCrumbs("localReportPowerProfile");
      WirePreviewMouseDown(this.uiBreadcrumb.Items);
      this.uiBreadItemWelcome.Tag = "First";

      // Clear out the old usercontorls an add the ones for this page
      this.uiViewSwitcher.Children.RemoveRange(1, 3);
      this.uiViewSwitcher.Children.Add(new UserControl());
      this.uiViewSwitcher.Children.Add(new IntelManageabilityReport());
      this.uiViewSwitcher.Children.Add(new IntelManageabilityReport2());
      SetDefaultVisiblityAndStartingPoint();
    }
    public void PowerProfileReportRetrieve()
    {
      SetReportViewModel(ReportTypes.PowerProfile, false);
      this.ResetBreadCrumbs();
      this.BuildRetrieveBreadCrumbs("localReportPowerProfile");
      WirePreviewMouseDown(this.uiBreadcrumb.Items);
      this.uiBreadItemWelcome.Tag = "First";

      // Clear out the old usercontorls an add the ones for this page
      this.uiViewSwitcher.Children.RemoveRange(1, 3);
      this.uiViewSwitcher.Children.Add(new UserControl());
      this.uiViewSwitcher.Children.Add(new IntelManageabilityReport());
      this.uiViewSwitcher.Children.Add(new IntelManageabilityReport3());
      SetDefaultVisiblityAndStartingPoint();
    }

    private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "CanExport")
      {
        ReportViewModel viewModel = sender as ReportViewModel;
        if (viewModel != null)
        {
          // Copies CanExport into IsExportEnabled, which the XAML binds to the Export button's
          // IsEnabled.
          IsExportEnabled = viewModel.CanExport;
        }
      }
    }

    public void ProvisioningReportSchedule()
    {
      SetReportViewModel(ReportTypes.Provisioning, true);
      this.ResetBreadCrumbs();
      this.BuildScheduleBreadCrumbs("localReportProvisioning");
      WirePreviewMouseDown(this.uiBreadcrumb.Items);
      this.uiBreadItemWelcome.Tag = "First";

      // Clear out the old usercontorls an add the ones for this page
      this.uiViewSwitcher.Children.RemoveRange(1, 3);
      this.uiViewSwitcher.Children.Add(new UserControl());
      this.uiViewSwitcher.Children.Add(new ProvisioningReport());
      this.uiViewSwitcher.Children.Add(new ProvisioningReport2());
      SetDefaultVisiblityAndStartingPoint();
    }
    public void ProvisioningReportRetrieve()
    {
      SetReportViewModel(ReportTypes.Provisioning, false);
      this.ResetBreadCrumbs();
      this.BuildRetrieveBreadCrumbs("localReportProvisioning");
      WirePreviewMouseDown(this.uiBreadcrumb.Items);
      this.uiBreadItemWelcome.Tag = "First";

      // Clear out the old usercontorls an add the ones for this page
      this.uiViewSwitcher.Children.RemoveRange(1, 3);
      this.uiViewSwitcher.Children.Add(new UserControl());
      this.uiViewSwitcher.Children.Add(new ProvisioningReport());
      this.uiViewSwitcher.Children.Add(new ProvisioningReport3());
      SetDefaultVisiblityAndStartingPoint();
    }

    private void BuildScheduleBreadCrumbs(string key)
    {
      // The chosen action decides later whether the last crumb shows Export.
      _selectedReportAction = ReportActions.Schedule;

      // The "Info" crumb is disabled and tagged so navigation always skips it.
      this.uiBreadcrumb.Items.Add(new ListBoxItem
      {
        Content = this.FindResource(key) as string,
        IsEnabled = false,
        Tag = "Info",
      });

      this.uiBreadcrumb.Items.Add(new ListBoxItem
      {
        Content = this.FindResource("localSelectClients") as string,
        IsEnabled = false,
      });

      // "Last" marks the final crumb, where Finish appears.
      this.uiBreadcrumb.Items.Add(new ListBoxItem
      {
        Content = this.FindResource("localScheduleReport") as string,
        IsEnabled = false,
        Tag = "Last"
      });
    }

    private void BuildRetrieveBreadCrumbs(string key)
    {
      _selectedReportAction = ReportActions.Retrieve;

      this.uiBreadcrumb.Items.Add(new ListBoxItem
      {
        Content = this.FindResource(key) as string,
        IsEnabled = false,
        Tag = "Info",
      });

      this.uiBreadcrumb.Items.Add(new ListBoxItem
      {
        Content = this.FindResource("localSelectClients") as string,
        IsEnabled = false,
      });

      this.uiBreadcrumb.Items.Add(new ListBoxItem
      {
        Content = this.FindResource("localRetrieveReport") as string,
        IsEnabled = false,
        Tag = "Last",
      });
    }

    private void SetReportViewModel(ReportTypes reportType, bool schedule)
    {
      switch (reportType)
      {
        case ReportTypes.PowerProfile:
          // In edit mode the task being edited is reused. If it is not a QueryIntelManageability,
          // "as" gives null and the model gets no task.
          var queryIntelManageabilityTask = win.TaskEditMode ? win.TaskForEdit as QueryIntelManageability : new QueryIntelManageability();
          win.ViewModel = new IntelManageabilityReportModel(queryIntelManageabilityTask, win.Clients, schedule);
          break;

        case ReportTypes.Provisioning:
          var queryProvisioningTask = win.TaskEditMode ? win.TaskForEdit as QueryProvisioning : new QueryProvisioning();
          win.ViewModel = new ProvisioningReportModel(queryProvisioningTask, win.Clients, schedule);
          break;

        case ReportTypes.BatteryHealth:
          var queryBatteryHealthTask = win.TaskEditMode ? win.TaskForEdit as QueryBatteryHealth : new QueryBatteryHealth();
          win.ViewModel = new BatteryHealthReportModel(queryBatteryHealthTask, win.Clients, schedule);
          break;

        case ReportTypes.HardwareInventory:
          var queryHardwareInventoryTask = win.TaskEditMode ? win.TaskForEdit as QueryHardwareInventory : new QueryHardwareInventory();
          win.ViewModel = new HardwareInventoryReportModel(queryHardwareInventoryTask, win.Clients, schedule);
          break;
      }
      // Each call creates a new view model and subscribes to it, so the Export button's enabled
      // state follows that model's CanExport.
      win.ViewModel.PropertyChanged += new PropertyChangedEventHandler(ViewModelPropertyChanged);
    }

    /// <summary>
    /// Helper function to keep the Reset Bread Crumb code in one place.
    /// </summary>
    private void ResetBreadCrumbs()
    {
      this.uiBreadcrumb.SelectedIndex = 0;
      RemoveBreadCrumbItems();
    }

    /// <summary>
    /// Helper function to prevent too manny of the same lines of code.
    /// </summary>
    /// <param name="listBoxItems"></param>
    private void WirePreviewMouseDown(ItemCollection listBoxItems)
    {
      foreach (ListBoxItem listBoxItem in listBoxItems)
      {
        listBoxItem.PreviewMouseDown += this.BreadCrumbItem_PreviewMouseDown;
      }
    }

    /// <summary>
    /// Simple place to set up the default values for the Wizard, regardless of which task is being configured
    /// </summary>
    private void SetDefaultVisiblityAndStartingPoint()
    {
      this.uiBackButton.Visibility = Visibility.Visible;
      this.uiNextButton.Visibility = Visibility.Visible;
      // From Welcome (0), crumb 1 is tagged "Info", so MoveNext steps by 2 and lands on crumb 2,
      // "select clients".
      MoveNext(1);
    }
    #endregion

    #region Event Handlers
    private void Radio_Checked(object sender, RoutedEventArgs e)
    {
      // The last checked radio decides the report type. Unchecking one does not clear it.
      if (sender == this.uiSelection.uiBatteryHealthRadio)
      {
        _selectedReportType = ReportTypes.BatteryHealth;
      }
      else if (sender == this.uiSelection.uiHardwareInventoryRadio )
      {
        _selectedReportType = ReportTypes.HardwareInventory;
      }
      else if (sender == this.uiSelection.uiPowerProfileRadio)
      {
        _selectedReportType = ReportTypes.PowerProfile;
      }
      else if (sender == this.uiSelection.uiProvisioningRadio)
      {
        _selectedReportType = ReportTypes.Provisioning;
      }
	  }

    public void uiReportScheduleButton_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      // With no radio checked, the type stays NotSet and neither Schedule nor Retrieve does
      // anything.
      switch (_selectedReportType)
      {
        case ReportTypes.BatteryHealth:
          BatteryHealthReportSchedule();
          break;

        case ReportTypes.HardwareInventory:
          HardwareInventoryReportSchedule();
          break;

        case ReportTypes.PowerProfile:
          PowerProfileReportSchedule();
          break;

        case ReportTypes.Provisioning:
          ProvisioningReportSchedule();
          break;
      }
    }

    public void uiReportRetrieveButton_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      switch (_selectedReportType)
      {
        case ReportTypes.BatteryHealth:
          BatteryHealthReportRetrieve();
          break;

        case ReportTypes.HardwareInventory:
          HardwareInventoryReportRetrieve();
          break;

        case ReportTypes.PowerProfile:
          PowerProfileReportRetrieve();
          break;

        case ReportTypes.Provisioning:
          ProvisioningReportRetrieve();
          break;
      }
    }

    private void BreadCrumbItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      // A crumb click selects that crumb directly. Marking the event handled stops the ListBox's
      // own mouse handling from also acting on it.
      this.uiBreadcrumb.SelectedItem = sender as ListBoxItem;
      e.Handled = true;
    }

    private void uiBreadcrumb_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // On the last crumb, Finish replaces Next. Export is offered only for Retrieve, because
      // Schedule produces no report to export.
      if (this.uiBreadcrumb.SelectedIndex == this.uiBreadcrumb.Items.Count - 1)
      {
        this.uiNextButton.Visibility = Visibility.Collapsed;
        this.uiFinishButton.Visibility = Visibility.Visible;
        this.uiExportButton.Visibility = (_selectedReportAction == ReportActions.Retrieve) ? Visibility.Visible : Visibility.Collapsed;
      }
      else
      {
        this.uiNextButton.Visibility = Visibility.Visible;
        this.uiFinishButton.Visibility = Visibility.Collapsed;
        this.uiExportButton.Visibility = Visibility.Collapsed;
      }

      // Reaching Welcome by any route (Finish, Back or a crumb click) ends any task edit, hides
      // every wizard button and drops the report crumbs.
      if (this.uiBreadcrumb.SelectedIndex == 0)
      {
        ((MainWindow)App.Instance.MainWindow).EndUpdateTaskIfEditing();

        this.uiNextButton.Visibility = Visibility.Collapsed;
        this.uiBackButton.Visibility = Visibility.Collapsed;
        this.uiFinishButton.Visibility = Visibility.Collapsed;
        this.uiExportButton.Visibility = Visibility.Collapsed;
        this.RemoveBreadCrumbItems();
      }
    }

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
      // Finish returns to Welcome, and the SelectionChanged handler then does the cleanup.
      this.uiBreadcrumb.SelectedIndex = 0;
    }

    private void uiExportButton_Click(object sender, RoutedEventArgs e)
    {
      int index = this.uiViewSwitcher.SelectedIndex;

      // Export acts only when the current page implements IValidateAndExportPage. Otherwise the
      // click does nothing.
      IValidateAndExportPage validator = this.uiViewSwitcher.Children[index] as IValidateAndExportPage;
      
      if (validator == null)
      {
        return;
      }

      validator.Export();
    }
    #endregion

    #region Page Navigation
    private void MoveNext(int MoveOffset)
    {
      if (this.uiBreadcrumb.SelectedIndex < this.uiBreadcrumb.Items.Count)
      {
        var listBoxItem = this.uiBreadcrumb.Items[this.uiBreadcrumb.SelectedIndex + MoveOffset] as ListBoxItem;
        // "Info" crumbs are never visited. When the next crumb is one, the step grows by one to
        // jump over it.
        if (listBoxItem != null && listBoxItem.Tag as string == "Info")
        {
          MoveOffset++;
        }
        // The crumb becomes enabled only once reached. MoveBack relies on this to tell visited
        // crumbs from skipped ones.
        this.uiBreadcrumb.SelectedIndex += MoveOffset;
        (this.uiBreadcrumb.SelectedItem as System.Windows.Controls.ListBoxItem).IsEnabled = true;
      }
      else
      {
        // Assigning Items.Count, one past the last crumb, leaves nothing selected.
        this.uiBreadcrumb.SelectedIndex = this.uiBreadcrumb.Items.Count;
      }
    }

    private void MoveBack(int MoveOffset)
    {
      // From index 2, crumb 1 ("Info") is always disabled, so the offset becomes 2 and Back lands
      // on Welcome (0). From index 3, crumb 2 was enabled when it was reached, so Back goes to 2.
      if (this.uiBreadcrumb.SelectedIndex > 1)
      {
        if (!(this.uiBreadcrumb.Items[this.uiBreadcrumb.SelectedIndex - 1] as System.Windows.Controls.ListBoxItem).IsEnabled)
        {
          MoveOffset++;
        }
        this.uiBreadcrumb.SelectedIndex -= MoveOffset;
      }
      else if (this.uiBreadcrumb.SelectedIndex > 0)
      {
        //Return to welcome page
        this.uiBreadcrumb.SelectedIndex -= MoveOffset;
        // Back from the first real page clears the report crumbs and hides Back and Next, leaving
        // only the selection page.
        RemoveBreadCrumbItems();
        this.uiBreadItemWelcome.Tag = "Single";
        this.uiBackButton.Visibility = Visibility.Hidden;
        this.uiNextButton.Visibility = Visibility.Hidden;
        return;
      }
      else
      {
        // Already on Welcome, Back only re-asserts index 0.
        this.uiBreadcrumb.SelectedIndex = 0;
      }
    }

    private void RemoveBreadCrumbItems()
    {
      // "Single" marks Welcome as the only crumb. The build methods set it to "First" once extra
      // crumbs exist.
      this.uiBreadItemWelcome.Tag = "Single";
      // Removes from the highest index down so each RemoveAt index is still valid. Crumb 0
      // (Welcome, declared in XAML) is always kept.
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

    private void WizardButtons_PreviewMouseDown(object sender, RoutedEventArgs e)
    {
      Torritix_Button wizardButton = sender as Torritix_Button;

      if (wizardButton == null)
      {
        return;
      }

      if (wizardButton == this.uiNextButton || wizardButton == this.uiFinishButton)
      {
        int index = this.uiViewSwitcher.SelectedIndex;

        // Only pages implementing IValidatePage can block Next or Finish. Any other page lets the
        // click through.
        IValidatePage validator = this.uiViewSwitcher.Children[index] as IValidatePage;

        if (validator == null)
        {
          return;
        }

        if (!validator.Validate())
        {
          e.Handled = true;
        }
      }

    }
    #endregion
    #endregion

    private void uiViewSwitcher_ViewSwitchStart(object sender, RoutedEventArgs e)
    {
      // Marks the app busy for the length of the page transition. ViewSwitchEnd clears it.
      App.Instance.IsWorking = true;
    }


    private void uiViewSwitcher_ViewSwitchEnd(object sender, RoutedEventArgs e)
    {
      App.Instance.IsWorking = false;
    }
  }
}
