using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Effects;
using Torritix.SccmPlugin.AMTPlugin.Data;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ExtensionMethods;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using ControlLibrary.Controls.BasicControls;
using ControlLibrary.Primitives.ViewSwitcher;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation
{
    public partial class ConfigurationMain : UserControl
    {

  

        private MainWindow win;

        public ConfigurationMain()
        {
            this.InitializeComponent();

            // Attach an event handler to enable/disable wizard buttons
            uiBackButton.Click += new RoutedEventHandler(WizardButtons_PreviewMouseDown);
            uiNextButton.Click += new RoutedEventHandler(WizardButtons_PreviewMouseDown);
            uiFinishButton.Click += new RoutedEventHandler(WizardButtons_PreviewMouseDown);

            uiBackButton.Click += new RoutedEventHandler(uiBackButton_Click);
            uiNextButton.Click += new RoutedEventHandler(uiNextButton_Click);
            uiFinishButton.Click += new RoutedEventHandler(uiFinishButton_Click);
            uiBreadcrumb.SelectionChanged += new SelectionChangedEventHandler(uiBreadcrumb_SelectionChanged);

            // Attach an event to the PowerProfileButton, BootConfigButton, BiosConfigButton
            uiSelection.uiConfigPowerProfileButton.Click += new RoutedEventHandler(uiConfigPowerProfileButton_Click);
            uiSelection.uiConfigBoot.Click += new RoutedEventHandler(uiConfigBoot_Click);
            uiSelection.uiConfigBios.Click += new RoutedEventHandler(uiConfigBios_Click);
            uiSelection.uiConfigPwds.Click +=new RoutedEventHandler(uiConfigBIOSPasswordButton_Click);

            if ((bool)DesignerProperties.IsInDesignModeProperty.GetMetadata(typeof(DependencyObject)).DefaultValue)
                return;

            win = (MainWindow)Application.Current.MainWindow;
            Loaded += new RoutedEventHandler(ConfigurationMain_Loaded);
            
        }

        void ConfigurationMain_Loaded(object sender, RoutedEventArgs e)
        {
            // Reset the breadcrumb trail to default whenever this UI is loaded.
            if (this.IsVisible == false)
                uiBreadcrumb.SelectedIndex = 0;
        }

        /** 
         * This method resets the breadcrum to the default configuration
         * */
        private void ResetBreadCrumbs()
        {
            // Reset the breadcumbs back to the default
            // BuildDefaultBreadCrumbs is not called in here as downstream processes 
            // (uiConfigBios_Click) will modify the breadcrumbs after this call.
            uiBreadcrumb.SelectedIndex = 0;
            RemoveBreadCrumbItems();
        }

        /**
         * This method wires up the BreadCrumb preview mouse down events
         */
        private void WirePreviewMouseDown(ItemCollection listBoxItems)
        {
            foreach (var item in listBoxItems)
            {
                var i = item as ListBoxItem;
                i.PreviewMouseDown += new MouseButtonEventHandler(BreadCrumbItem_PreviewMouseDown);
            }
        }

        /**
         * This method builds the default breadcumb configuration
         */
        private void BuildDefaultBreadCrumbs(string key)
        {
         
            // Add new ones
            this.uiBreadcrumb.Items.Add(new ListBoxItem(){ 
                Content = this.FindResource(key) as string,
                IsEnabled = false
            });

            this.uiBreadcrumb.Items.Add(new ListBoxItem()
            {
                Content = this.FindResource("localSelectClients") as string,
                IsEnabled = false
            });

            this.uiBreadcrumb.Items.Add(new ListBoxItem()
            {
                Content = this.FindResource("localScheduleTask") as string,
                Tag = "Last",
                IsEnabled = false
            });
        }

        // Centralized location for setting up page visibility and indexes.
        private void SetDefaultVisiblityAndStartingPoint()
        {
            // Make sure the back and next buttons are visible
            uiBackButton.Visibility = System.Windows.Visibility.Visible;
            uiNextButton.Visibility = System.Windows.Visibility.Visible;

            // Starts at index 1
            MoveNext(1);
        }

        public void uiConfigBios_Click(object sender, RoutedEventArgs e)
        {
            // Switch into edit mode if we are editing, otherwise, just configure the BIOS with a new task
            ConfigureBIOS ConfigureBIOSForEdit = (this.win.TaskEditMode) ? this.win.TaskForEdit as ConfigureBIOS : new ConfigureBIOS();

            this.win.ViewModel = new AdvancedBIOSConfigurationModel(ConfigureBIOSForEdit, this.win.Clients);

            ResetBreadCrumbs();
            BuildDefaultBreadCrumbs("localConfigBios");

            /* Wire up the hanlders, we didn't do this in BuildDefaultBreadCrumbs since we should not
             * fool with the event handlers there (this wasn't a bug, as we never call it twice on existing
             * objects, but since we new it, there's no reason to be messing with it twice.
             * */
            WirePreviewMouseDown(uiBreadcrumb.Items);

            // Tell us which item this is so that we can adjust the breadcrumbs when we go back / next
            uiBreadItemWelcome.Tag = "First";

            uiViewSwitcher.Children.RemoveRange(1, 3);
            uiViewSwitcher.Children.Add(new AdvancedBIOSConfiguration());
            uiViewSwitcher.Children.Add(new AdvancedBIOSConfiguration2());
            uiViewSwitcher.Children.Add(new AdvancedBIOSConfiguration3());

            SetDefaultVisiblityAndStartingPoint();
        }

        public void uiConfigBoot_Click(object sender, RoutedEventArgs e)
        {
            // Switch into edit mode if we are editing, otherwise, just configure the boot settings with a new task
            ConfigureBoot ConfigureBootForEdit = (this.win.TaskEditMode) ? this.win.TaskForEdit as ConfigureBoot : new ConfigureBoot(true);

            this.win.ViewModel = new BootConfigurationModel(ConfigureBootForEdit, this.win.Clients);

            ResetBreadCrumbs();
            BuildDefaultBreadCrumbs("localConfigBoot");

            /* Wire up the hanlders, we didn't do this in BuildDefaultBreadCrumbs since we should not
             * fool with the event handlers there (this wasn't a bug, as we never call it twice on existing
             * objects, but since we new it, there's no reason to be messing with it twice.
             * */
            WirePreviewMouseDown(uiBreadcrumb.Items);

            // Tell us which item this is so that we can adjust the breadcrumbs when we go back / next
            uiBreadItemWelcome.Tag = "First";

            uiViewSwitcher.Children.RemoveRange(1, 3);
            uiViewSwitcher.Children.Add(new BootConfiguration());
            uiViewSwitcher.Children.Add(new BootConfiguration2());
            // Page split into 3
            uiViewSwitcher.Children.Add(new BootConfiguration3());            

            SetDefaultVisiblityAndStartingPoint();
        }

        public void uiConfigPowerProfileButton_Click(object sender, RoutedEventArgs e)
        {
            // Switch into edit mode if we are editing, otherwise, just configure the manageability settings with a new task
            ConfigureIntelManageability ConfigureManageabilityForEdit = (this.win.TaskEditMode) ? this.win.TaskForEdit as ConfigureIntelManageability : new ConfigureIntelManageability();

            this.win.ViewModel = new ConfigureIntelManageabilityModel(ConfigureManageabilityForEdit, this.win.Clients);

            ResetBreadCrumbs();
            BuildDefaultBreadCrumbs("localConfigPowerProfile");

            /* Wire up the hanlders, we didn't do this in BuildDefaultBreadCrumbs since we should not
             * fool with the event handlers there (this wasn't a bug, as we never call it twice on existing
             * objects, but since we new it, there's no reason to be messing with it twice.
             * */
            WirePreviewMouseDown(uiBreadcrumb.Items);

            // Tell us which item this is so that we can adjust the breadcrumbs when we go back / next
            uiBreadItemWelcome.Tag = "First";

            uiViewSwitcher.Children.RemoveRange(1, 3);
            uiViewSwitcher.Children.Add(new IntelManageabilityConfiguration());
            uiViewSwitcher.Children.Add(new IntelManageabilityConfiguration2());
            // Page split into 3
            uiViewSwitcher.Children.Add(new IntelManageabilityConfiguration3());
            SetDefaultVisiblityAndStartingPoint();
        }

        public void uiConfigBIOSPasswordButton_Click(object sender, RoutedEventArgs e)
        {
            // Switch into edit mode if we are editing, otherwise, just configure the BIOS passwords with a new task
            ConfigureBIOSPassword ConfigureBIOSPasswordForEdit = (this.win.TaskEditMode) ? this.win.TaskForEdit as ConfigureBIOSPassword : new ConfigureBIOSPassword();

            this.win.ViewModel = new BIOSPasswordModel(ConfigureBIOSPasswordForEdit, this.win.Clients);

            ResetBreadCrumbs();
            BuildDefaultBreadCrumbs("localConfigPwd");

            /* Wire up the hanlders, we didn't do this in BuildDefaultBreadCrumbs since we should not
             * fool with the event handlers there (this wasn't a bug, as we never call it twice on existing
             * objects, but since we new it, there's no reason to be messing with it twice.
             * */
            WirePreviewMouseDown(uiBreadcrumb.Items);

            // Tell us which item this is so that we can adjust the breadcrumbs when we go back / next
            uiBreadItemWelcome.Tag = "First";

            uiViewSwitcher.Children.RemoveRange(1, 3);
            uiViewSwitcher.Children.Add(new BIOSPassword());
            uiViewSwitcher.Children.Add(new BIOSPassword2());
            // Page split into 3
            uiViewSwitcher.Children.Add(new BIOSPassword3());
            SetDefaultVisiblityAndStartingPoint();
        }

        #region User Controls Events

        private void BreadCrumbItem_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            uiBreadcrumb.SelectedItem = sender as ListBoxItem;            
            e.Handled = true;
        }

        private void uiBreadcrumb_SelectionChanged (object sender, SelectionChangedEventArgs e)
        {
	        if (uiBreadcrumb.SelectedIndex == (uiBreadcrumb.Items.Count - 1))
	        {
		        uiNextButton.Visibility = Visibility.Collapsed;
		        uiFinishButton.Visibility = Visibility.Visible;
	        }
	        else
	        {
		        uiNextButton.Visibility = Visibility.Visible;
		        uiFinishButton.Visibility = Visibility.Collapsed;
	        }
	
	        if (uiBreadcrumb.SelectedIndex == 0)
	        {
		        /* 
                 * bug fix : 
                 * if we have been editing, make sure we abort the edit without saving
                 * */
                ((MainWindow)App.Instance.MainWindow).EndUpdateTaskIfEditing();
		
		        uiNextButton.Visibility = Visibility.Collapsed;
		        uiBackButton.Visibility = Visibility.Collapsed;
		        uiFinishButton.Visibility = Visibility.Collapsed;

		        RemoveBreadCrumbItems();

	        }

        }

        #endregion

        #region User Control Buttons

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
            uiBackButton.Visibility = Visibility.Collapsed;
            uiNextButton.Visibility = Visibility.Collapsed;
            uiFinishButton.Visibility = Visibility.Collapsed;
        }
        #endregion

        private void MoveNext(int MoveOffset)
        {
            if (uiBreadcrumb.SelectedIndex < uiBreadcrumb.Items.Count)
            {
                var item = uiBreadcrumb.Items[uiBreadcrumb.SelectedIndex + MoveOffset] as ListBoxItem;

                if (item != null)
                {
                    if (item.Tag as string == "Info")
                    {
                        // Skip this as it's the info button
                        ++MoveOffset;
                    }
                }



                uiBreadcrumb.SelectedIndex += MoveOffset;

                // Make sure that this item is enabled - This was intended to make the list
                // read only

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
                if ((uiBreadcrumb.Items[uiBreadcrumb.SelectedIndex - 1] as ListBoxItem).IsEnabled == false)
                {
                    // Skip this as it's the info button
                    ++MoveOffset;
                }

                uiBreadcrumb.SelectedIndex -= MoveOffset;
            }
            else if (uiBreadcrumb.SelectedIndex > 0)
            {
                // Go back to the welcome screen
                uiBreadcrumb.SelectedIndex -= MoveOffset;

                RemoveBreadCrumbItems();

                uiBreadItemWelcome.Tag = "Single";

                // Reset the next and back buttons.
                // Since we have not implemented INotifyPropertyChanged on the UserControl uiNextButton/uiBackButton
                // these updates need to be made manually.
                uiBackButton.Visibility = Visibility.Hidden;
                uiNextButton.Visibility = Visibility.Hidden;
            }
            else
            {
                // Set the index to >0 so that if we have clicked on the crumbs before, going back is sane.

                uiBreadcrumb.SelectedIndex = 0;

            }
        }

        // Remove crumbs in cases where these options are not available
        private void RemoveBreadCrumbItems()
        {

            uiBreadItemWelcome.Tag = "Single";
            

            if (this.uiBreadcrumb.Items.Count > 4)
                this.uiBreadcrumb.Items.RemoveAt(4);

            if (this.uiBreadcrumb.Items.Count > 3)
                this.uiBreadcrumb.Items.RemoveAt(3);

            if (this.uiBreadcrumb.Items.Count > 2)
                this.uiBreadcrumb.Items.RemoveAt(2);

            if (this.uiBreadcrumb.Items.Count > 1)
                this.uiBreadcrumb.Items.RemoveAt(1);

        }

        #region Mouse Handler
        /// <summary>
        /// FB 24338
        /// </summary>
        private void WizardButtons_PreviewMouseDown(object sender, RoutedEventArgs e)
        {
            Torritix_Button btn = sender as Torritix_Button;
            if (null == btn)
                return;

            if(!btn.Name.In("uiNextButton", "uiFinishButton"))
                return;

            var selectedIndex = this.uiViewSwitcher.SelectedIndex;

			IValidatePage vp = this.uiViewSwitcher.Children[selectedIndex] as IValidatePage;
			
			if (vp == null)
				return;

			if (!vp.Validate())
			{
				e.Handled = true;
				return;
			}
        }
        #endregion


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
