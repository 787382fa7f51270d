using System;
using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Utils.SettingsIO;

namespace Torritix.AMTPlugin.Presentation
{
    /// <summary>
    /// Interaction logic for PreferencesSelect.xaml
    /// </summary>
    public partial class PreferencesSelect : UserControl
    {
        #region DependancyProperties
        /// <summary>
        /// property to bind to the visibility of the "DiscoverSystems" element
        /// </summary>
        public static readonly DependencyProperty DiscoverSystemsVisibilityProperty =
            DependencyProperty.Register("DiscoverSystemsVisibility", typeof(Visibility), typeof(PreferencesSelect), new FrameworkPropertyMetadata(Visibility.Visible));
        #endregion

        #region Properties
        /// <summary>
        /// Defaults to Visible, so the Discover Systems button stays shown if the settings fail to
        /// load.
        /// </summary>
        public Visibility DiscoverSystemsVisibility
        {
            get { return (Visibility)GetValue(DiscoverSystemsVisibilityProperty); }
            set { SetValue(DiscoverSystemsVisibilityProperty, value); }
        }

        public Boolean isSBS
        {
            get;
            set;
        }
        #endregion

        #region Constructor
        public PreferencesSelect()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(PreferencesSelect_Loaded);
        }
        #endregion

        /// <summary>
        /// Load SBS specific settings.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="e">event args</param>
        void PreferencesSelect_Loaded(object sender, RoutedEventArgs e)
        {
            // Load Preferences
            if (SettingsIO.loadProgramSettings())
            {
                // Selectively show/hide Discover Systems button in SBS scenario.
                DiscoverSystemsVisibility = (bool)SettingsIO.readProgramSetting("isSBS")
                                                ? Visibility.Visible : Visibility.Collapsed;
            }
            // Marking Loaded handled stops it from bubbling to handlers on ancestor elements that
            // have not opted in to handled events.
            e.Handled = true;
        }
    }
}
