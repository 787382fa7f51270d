/*
 * Code-behind for a user control whose content is defined entirely in XAML and built by
 * InitializeComponent.
 */
namespace Torritix.SccmPlugin.AMTPlugin.Presentation
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for PreferencesSelect.xaml
    /// </summary>
    public partial class PreferencesSelect : UserControl
    {
        public PreferencesSelect()
        {
            InitializeComponent();
        }
    }
}
