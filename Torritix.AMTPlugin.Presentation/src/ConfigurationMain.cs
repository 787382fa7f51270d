using System;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ControlLibrary.Controls.BasicControls;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.UserControls.Screens;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Presentation.ExtensionMethods;
using System.ComponentModel;

namespace Torritix.AMTPlugin.Presentation
{
    /// <summary>
    /// Interaction logic for Configuration.xaml
    /// Displays Breadcrumbs as state navigation through Configuration Tasks
    /// </summary>
    public partial class ConfigurationMain
    {
        #region Constructors

        public ConfigurationMain()
		{
			InitializeComponent();
			// Subscribe to wizard button buttons.
			uiBackButton.Click += new RoutedEventHandler(WizardButtons_PreviewMouseDown);
			// The validating handler is attached before the navigation handler, so it runs first.
			// Setting Handled there leaves the step unchanged, because the WPF handlers added with
			// += are not invoked for handled events.
			uiNextButton.Click += new RoutedEventHandler(WizardButtons_PreviewMouseDown);
			uiFinishButton.Click += new RoutedEventHandler(WizardButtons_PreviewMouseDown);

			uiBackButton.Click += new RoutedEventHandler(uiBackButton_Click);
			uiNextButton.Click += new RoutedEventHandler(uiNextButton_Click);
			uiFinishButton.Click += new RoutedEventHandler(uiFinishButton_Click);

			uiBreadcrumb.SelectionChanged += new SelectionChangedEventHandler(uiBreadcrumb_SelectionChanged);

            // wire up a handler to each of the option buttons on the option select
			uiSelection.uiConfigPowerProfileButton.Click += new RoutedEventHandler(uiConfigPowerProfileButton_Click);
			uiSelection.uiConfigBoot.Click               += new RoutedEventHandler(uiConfigBoot_Click);
			uiSelection.uiConfigBios.Click               += new RoutedEventHandler(uiConfigBios_Click);
			uiSelection.uiConfigPwds.Click               += new RoutedEventHandler(uiConfigBIOSPasswordButton_Click);

            // In the designer there is no MainWindow to cast, so the rest of the setup is skipped
            // there. The Loaded handler is then never attached.
            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
                return;
        
            win = (MainWindow)Application.Current.MainWindow;
			Loaded += new RoutedEventHandler(ConfigurationMain_Loaded);
		}

        #endregion

		private void ConfigurationMain_Loaded(object sender, RoutedEventArgs e)
		{
			// Resetting to index 0 also moves the view switcher, which is bound to the breadcrumb
			// selection. It is done only while the control is not visible, so the selector page is
			// not left showing a wizard step.
			if (!IsVisible) //happens when te window is opened. Setting the Breadcrumb changes also the selected Tab
			{
				uiBreadcrumb.SelectedIndex = 0;// the selector page do not work with breadcrumbs
			}
		}

		private void ResetBreadCrumbs()
		{
			uiBreadcrumb.SelectedIndex = 0;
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
		/// Initialize the first 3 bread crumbs
		/// </summary>
		/// <param name="key"></param>
		private void BuildDefaultBreadCrumbs(string key)
		{
			//Welcome message screen, can be skiped breadcrumb should be disabled
			uiBreadcrumb.Items.Add(new ListBoxItem() { Content = FindResource(key) as string, IsEnabled = false });
			uiBreadcrumb.Items.Add(new ListBoxItem() { Content = FindResource("localSelectClients") as string, IsEnabled = false });
			uiBreadcrumb.Items.Add(new ListBoxItem() { Content = FindResource("localScheduleTask") as string, Tag = "Last", IsEnabled = false }); //cannot skip user story 38
		}

		private void SetDefaultVisiblityAndStartingPoint()
		{
			//set buttons
			uiBackButton.Visibility = System.Windows.Visibility.Visible;
			uiNextButton.Visibility = System.Windows.Visibility.Visible;
			// Moves from the welcome crumb at index 0 to the first task screen at index 1. The
			// welcome screen itself is not shown as a step here.
			MoveNext(1);//forward 1 breadcrumb
		}

		#region uiConfigurationSelect Button Click
		public void uiConfigBios_Click(object sender, RoutedEventArgs e)
		{
			// In edit mode the task being edited is reused. A task of another type turns into null
			// through the as cast and is passed on as null.
			ConfigureBIOS task = (win.TaskEditMode) ? (win.TaskForEdit as ConfigureBIOS) : (new ConfigureBIOS());
			win.ViewModel = new AdvancedBIOSConfigurationModel(task, win.Clients);

            this.ResetBreadCrumbs();
			this.BuildDefaultBreadCrumbs("localConfigBios");
			this.WirePreviewMouseDown(uiBreadcrumb.Items);

            uiBreadItemWelcome.Tag = "First"; //so the message screen is knows
			// Child 0 is the selector page. The three task screens are replaced, so together with
			// the three added breadcrumbs, screen index always equals breadcrumb index.
			uiViewSwitcher.Children.RemoveRange(1, 3);//remove all the screens exept the welcome message
			uiViewSwitcher.Children.Add(new AdvancedBIOSConfiguration());//add new screens
			uiViewSwitcher.Children.Add(new AdvancedBIOSConfiguration2());
			uiViewSwitcher.Children.Add(new AdvancedBIOSConfiguration3());

            SetDefaultVisiblityAndStartingPoint();
		}

		public void uiConfigBoot_Click(object sender, RoutedEventArgs e)
		{
			ConfigureBoot task = (win.TaskEditMode) ? (win.TaskForEdit as ConfigureBoot) : (new ConfigureBoot(true));// true means the default values will be displayed
			win.ViewModel = new BootConfigurationModel(task, win.Clients);

            this.ResetBreadCrumbs();
			this.BuildDefaultBreadCrumbs("localConfigBoot");
			this.WirePreviewMouseDown(uiBreadcrumb.Items);

            uiBreadItemWelcome.Tag = "First"; //so the message screen is knows
            uiViewSwitcher.Children.RemoveRange(1, 3);//remove all the screens exept the welcome message
            uiViewSwitcher.Children.Add(new BootConfiguration());
            uiViewSwitcher.Children.Add(new BootConfiguration2());
            uiViewSwitcher.Children.Add(new BootConfiguration3());

            SetDefaultVisiblityAndStartingPoint();
		}

		public void uiConfigPowerProfileButton_Click(object sender, RoutedEventArgs e)
		{
			ConfigureIntelManageability task = (win.TaskEditMode) ? (win.TaskForEdit as ConfigureIntelManageability) : (new ConfigureIntelManageability());
			win.ViewModel = new ConfigureIntelManageabilityModel(task, win.Clients);

            this.ResetBreadCrumbs();
			this.BuildDefaultBreadCrumbs("localConfigPowerProfile");
			this.WirePreviewMouseDown(uiBreadcrumb.Items);

            uiBreadItemWelcome.Tag = "First"; //so the message screen is knows
            uiViewSwitcher.Children.RemoveRange(1, 3);//remove all the screens exept the welcome message
			uiViewSwitcher.Children.Add(new IntelManageabilityConfiguration());
			uiViewSwitcher.Children.Add(new IntelManageabilityConfiguration2());
            uiViewSwitcher.Children.Add(new IntelManageabilityConfiguration3());

            SetDefaultVisiblityAndStartingPoint();
		}

		public void uiConfigBIOSPasswordButton_Click(object sender, RoutedEventArgs e)
		{
			ConfigureBIOSPassword task = (win.TaskEditMode) ? (win.TaskForEdit as ConfigureBIOSPassword) : (new ConfigureBIOSPassword());
			win.ViewModel = new BIOSPasswordModel(task, win.Clients);

            this.ResetBreadCrumbs();
			this.BuildDefaultBreadCrumbs("localConfigPwd");
			this.WirePreviewMouseDown(uiBreadcrumb.Items);

            uiBreadItemWelcome.Tag = "First"; //so the message screen is knows
            uiViewSwitcher.Children.RemoveRange(1, 3);//remove all the screens exept the welcome message
            uiViewSwitcher.Children.Add(new BIOSPassword());
            uiViewSwitcher.Children.Add(new BIOSPassword2());
            uiViewSwitcher.Children.Add(new BIOSPassword3());

            SetDefaultVisiblityAndStartingPoint();
		}

		#endregion

		#region Bread Crumb Wiring and type changing

		/// <summary>
		/// Sets the current bread crumb to the one clicked on;
		/// Used for manual setting of wizard navigation - user jumps to a breadcumb
		/// </summary>
		private void BreadCrumbItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
		{
			uiBreadcrumb.SelectedItem = sender as ListBoxItem;
			e.Handled = true;
		}

		/// <summary>
		/// Automatically called when selecting the Breadcrumbs - Move between the wizard steps moe view screens
		/// There is one to one connection between the steps and screens
		/// </summary>
		private void uiBreadcrumb_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The last crumb, tagged "Last" (the schedule step), swaps Next for Finish. Every
			// other index shows Next.
			if (uiBreadcrumb.SelectedIndex == uiBreadcrumb.Items.Count - 1)
			{
				uiNextButton.Visibility = System.Windows.Visibility.Collapsed;
				uiFinishButton.Visibility = System.Windows.Visibility.Visible;
			}
			else
			{
				uiNextButton.Visibility = System.Windows.Visibility.Visible;
				uiFinishButton.Visibility = System.Windows.Visibility.Collapsed;
			}

			// Index 0 means the user has left the wizard, either through Finish, Back from step 1
			// or clicking the welcome crumb. Any task edit is ended and the task crumbs are
			// removed.
			if (uiBreadcrumb.SelectedIndex == 0)
			{
				(App.Instance.MainWindow as MainWindow).EndUpdateTaskIfEditing();
				uiNextButton.Visibility = System.Windows.Visibility.Collapsed;
				uiBackButton.Visibility = System.Windows.Visibility.Collapsed;
				uiFinishButton.Visibility = System.Windows.Visibility.Collapsed;
				RemoveBreadCrumbItems();
			}
		}

		#endregion

		#region Wizzard buttons handling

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
            uiBreadcrumb.SelectedIndex = 0;
			uiBackButton.Visibility = System.Windows.Visibility.Collapsed;
			uiNextButton.Visibility = System.Windows.Visibility.Collapsed;
			uiFinishButton.Visibility = System.Windows.Visibility.Collapsed;
		}

		#endregion
		#region WIZZZARD NAV

		private void MoveNext(int MoveOffset)
		{
			// This check always passes for a valid selection, so the index is never out of range.
			// For example, with 4 crumbs and SelectedIndex 3, index 4 throws
			// ArgumentOutOfRangeException when it is read.
			if (uiBreadcrumb.SelectedIndex < uiBreadcrumb.Items.Count)
			{
				ListBoxItem item = uiBreadcrumb.Items[uiBreadcrumb.SelectedIndex + MoveOffset] as ListBoxItem;
				if (item != null)
				{
					// A crumb tagged "Info" is skipped, advancing one position further.
					if (item.Tag as string == "Info")
					{
						MoveOffset++;
					}
				}
				uiBreadcrumb.SelectedIndex = uiBreadcrumb.SelectedIndex + MoveOffset;
				(uiBreadcrumb.SelectedItem as ListBoxItem).IsEnabled = true;
			}
			else
			{
				uiBreadcrumb.SelectedIndex = uiBreadcrumb.Items.Count;
			}
		}

		private void MoveBack(int MoveOffset)
		{
			if (uiBreadcrumb.SelectedIndex > 1)
			{
				// A disabled previous crumb is skipped by moving back one extra step.
				if (!(uiBreadcrumb.Items[uiBreadcrumb.SelectedIndex - 1] as ListBoxItem).IsEnabled)
				{
					MoveOffset++;
				}

				uiBreadcrumb.SelectedIndex = uiBreadcrumb.SelectedIndex - MoveOffset;
			}
			else if (uiBreadcrumb.SelectedIndex > 0)
			{
				// From step 1, going back returns to the selector. The task crumbs are cleared and
				// the wizard buttons hidden.
				uiBreadcrumb.SelectedIndex = uiBreadcrumb.SelectedIndex - MoveOffset;
				RemoveBreadCrumbItems();
                uiBreadItemWelcome.Tag = "Single"; // reset the tag of welcome message to default so the message screen know that this is set as welcome screen
				uiBackButton.Visibility = System.Windows.Visibility.Hidden;
				uiNextButton.Visibility = System.Windows.Visibility.Hidden;
			}
			else
			{
				uiBreadcrumb.SelectedIndex = 0;
			}
		}

        /// <summary>
        /// This function removes all but the default bread crumbs
        /// </summary>
		private void RemoveBreadCrumbItems()
		{
            uiBreadItemWelcome.Tag = "Single"; // reset the tag of welcome message to default so the message screen know that this is set as welcome screen
			// Removal runs from the highest index down, so earlier indices stay valid. Only the
			// welcome crumb at index 0 survives, and at most four task crumbs are removed.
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

		#endregion

		/// <summary>
		/// If the views is dirty and the direction is forward (either never or finish
		/// then validate.
		/// </summary>
		private void WizardButtons_PreviewMouseDown(object sender, RoutedEventArgs e)
		{
			// Make sure that the control is a button.
			Torritix_Button button = sender as Torritix_Button;
			if (button == null)
				return;

			// Make sure that the button relates to forward direction
			if (!(button.Name).In("uiNextButton", "uiFinishButton"))
				return;

			// Get the IValidatePage control
			int index = uiViewSwitcher.SelectedIndex;
			// Screens that do not implement IValidatePage, including the selector, are never
			// blocked.
			IValidatePage control = uiViewSwitcher.Children[index] as IValidatePage;
			if (control == null)
				return;
			// Call validate when clicking a forward button
			if (!control.Validate())
			{
				e.Handled = true;
			}
		}


		private void uiViewSwitcher_ViewSwitchStart(object sender, RoutedEventArgs e)
		{
			// Marks the app busy for the length of the animated view switch. The matching end
			// event clears the flag.
			App.Instance.IsWorking = true;
		}

		private void uiViewSwitcher_ViewSwitchEnd(object sender, RoutedEventArgs e)
		{
			App.Instance.IsWorking = false;
		}

		#region DATA
		MainWindow win;
		#endregion
    }
}
