/*
 * Shows the running assembly's version on the About control through two string dependency
 * properties that XAML can bind to. The constructor fills them once after InitializeComponent, so
 * the defaults "??.??" and "???" are only seen if that assignment does not run.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace Torritix.AMTPlugin.Presentation
{
    /// <summary>
    /// Interaction logic for AboutScreen.xaml
    /// </summary>
    public partial class AboutScreen : UserControl
    {
        public static readonly DependencyProperty VersionProperty = DependencyProperty.Register("Version", typeof(string), typeof(AboutScreen), new UIPropertyMetadata("??.??"));
        public static readonly DependencyProperty BuildProperty = DependencyProperty.Register("Build", typeof(string), typeof(AboutScreen), new UIPropertyMetadata("???"));

        public AboutScreen()
        {
            this.InitializeComponent();
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            
            // Only major and minor go into Version, and the revision is dropped; an assembly
            // version 2.5.1234.0 shows as Version "2.5" and Build "1234".
            Version = string.Format("{0}.{1}", version.Major, version.Minor);
            Build = version.Build.ToString();
        }

        public string Version
        {
            get { return (string)GetValue(VersionProperty); }
            set { SetValue(VersionProperty, value); }
        }

        public string Build
        {
            get { return (string)GetValue(BuildProperty); }
            set { SetValue(BuildProperty, value); }
        }
    }
}
