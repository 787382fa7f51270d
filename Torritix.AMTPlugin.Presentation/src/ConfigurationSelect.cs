/*
 * Sets up a configuration selection control once it has loaded. It gives the control a new
 * ConfigurationSelectModel as its data context. It hides three configuration buttons only when the
 * program settings load, the isSBS setting is true and the model reports basic selection mode.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils.Logging;
using Torritix.AMTPlugin.Utils.SettingsIO;

namespace Torritix.AMTPlugin.Presentation
{
    /// <summary>
    /// Interaction logic for ConfigurationSelect.xaml
    /// </summary>
    public partial class ConfigurationSelect : System.Windows.Controls.UserControl
    {
        public ConfigurationSelect()
        {
            InitializeComponent();

            // The model is created in the Loaded handler, not here, so it is built when the
            // control first enters the visual tree rather than when it is constructed.
            Loaded += ConfigurationSelect_Loaded;
        }

        private void ConfigurationSelect_Loaded(object sender, RoutedEventArgs e)
        {
            var baseVM = new ConfigurationSelectModel();
            if (baseVM == null)
            {
                Log.write(Utils.LogLevel.Warning, "GUI-CSL1: Invalid model");
                return;
            }

            // The data context is set before the SBS check, so bindings work whether or not any
            // buttons are hidden below.
            DataContext = baseVM;

            // Hide buttons that we don't want to show to SBS customer
            if (SettingsIO.loadProgramSettings() && (bool)SettingsIO.readProgramSetting("isSBS") == true)
            {
                // Buttons stay visible unless both the SBS setting and basic selection mode hold.
                // Hidden keeps their layout space, unlike Collapsed, so the remaining buttons do
                // not shift.
                if (baseVM.isSelectionModeBasic() == true)
                {
                    uiConfigBios.Visibility = Visibility.Hidden;
                    uiConfigPowerProfileButton.Visibility = Visibility.Hidden;
                    uiConfigPwds.Visibility = Visibility.Hidden;
                }
            }
        }
    }
}
