/*
 * Shows the running assembly's version: the constructor reads the executing assembly's version and
 * stores major.minor in Version and the build number in Build, both dependency properties the XAML
 * can bind to.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation
{
    /// <summary>
    /// Interaction logic for AboutScreen.xaml
    /// </summary>
    public partial class AboutScreen : UserControl
    {
        /// <summary>
        /// The "??.??" default is replaced as soon as the constructor runs.
        /// </summary>
        public static readonly DependencyProperty VersionProperty =
           DependencyProperty.Register("Version", typeof(string), typeof(AboutScreen),
              new UIPropertyMetadata("??.??"));

        public static readonly DependencyProperty BuildProperty =
           DependencyProperty.Register("Build", typeof(string), typeof(AboutScreen),
              new UIPropertyMetadata("???"));

        public AboutScreen()
        {
            InitializeComponent();

            var Version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            this.Version = string.Format("{0}.{1}", Version.Major, Version.Minor);
            this.Build = Version.Build.ToString();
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
