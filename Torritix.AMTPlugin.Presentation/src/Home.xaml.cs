/*
 * Home control whose dependency property lets the markup show or collapse a section. The
 * constructor sets it once: after InitializeComponent it loads program settings and, if that
 * succeeds, reads the PluginSelectionMode and isSBS settings to choose the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torritix.AMTPlugin.Presentation {
    
    
    /// <summary>
    /// Home
    /// </summary>
    public partial class Home : UserControl {
        
        /// <summary>
        /// Defaults to Collapsed, so the section stays hidden when program settings fail to load.
        /// </summary>
        public static readonly System.Windows.DependencyProperty SBSBasicPrefsHomeVisibilityProperty = System.Windows.DependencyProperty.Register("SBSBasicPrefsHomeVisibility", typeof(System.Windows.Visibility), typeof(Home), new System.Windows.FrameworkPropertyMetadata(System.Windows.Visibility.Collapsed));
        
        public System.Windows.Visibility SBSBasicPrefsHomeVisibility {
            get {
                return ((System.Windows.Visibility)(this.GetValue(Torritix.AMTPlugin.Presentation.Home.SBSBasicPrefsHomeVisibilityProperty)));
            }
            set {
                this.SetValue(Torritix.AMTPlugin.Presentation.Home.SBSBasicPrefsHomeVisibilityProperty, value);
            }
        }
        
        /// <summary>
        /// Home Constructor
        /// </summary>
        public Home() {
            this.InitializeComponent();
            
            if (Torritix.AMTPlugin.Utils.SettingsIO.SettingsIO.loadProgramSettings())
            {
                // Collapsed only when PluginSelectionMode equals "Basic" (exact, case-sensitive
                // compare) and isSBS is true; for example "Basic" with isSBS false, or "Advanced"
                // with any isSBS, gives Visible.
                this.SBSBasicPrefsHomeVisibility = ((((string.Compare(((string)(Torritix.AMTPlugin.Utils.SettingsIO.SettingsIO.readProgramSetting("PluginSelectionMode"))), "Basic")) 
                            == 0) 
                            && ((bool)(Torritix.AMTPlugin.Utils.SettingsIO.SettingsIO.readProgramSetting("isSBS"))))
                         ? System.Windows.Visibility.Collapsed
                         : System.Windows.Visibility.Visible);
            }
        }
    }
}
