/*
 * Code-behind for a user control that only loads its XAML-defined content and adds no behaviour of
 * its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation
{
    /// <summary>
    /// Interaction logic for ConfigurationSelect.xaml
    /// </summary>
    public partial class ConfigurationSelect : System.Windows.Controls.UserControl
    {
        public ConfigurationSelect()
        {
            InitializeComponent();
        }
    }
}
