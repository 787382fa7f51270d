/*
 * A user control that exposes a bindable WipeClientDiskVisibility and, when it loads, sets it from
 * the wipe-HDD menu setting. The value starts as Collapsed, so the option stays hidden until the
 * setting has been read.
 */
using System.Windows;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Business.Repository;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation
{
    /// <summary>
    /// Interaction logic for OperationsSelect.xaml
    /// </summary>
    public partial class OperationsSelect : UserControl
    {
        /// <summary>
        /// The Collapsed default keeps the wipe option hidden both before Loaded runs and when the
        /// setting is never read.
        /// </summary>
        public static readonly DependencyProperty WipeClientDiskVisibilityProperty =
            DependencyProperty.Register(
            "WipeClientDiskVisibility",
            typeof(Visibility),
            typeof(OperationsSelect),
            new UIPropertyMetadata(Visibility.Collapsed));

        public Visibility WipeClientDiskVisibility
        {
            get { return (Visibility)GetValue(WipeClientDiskVisibilityProperty); }
            set { SetValue(WipeClientDiskVisibilityProperty, value); }
        }

        public OperationsSelect()
        {
            InitializeComponent();
            // The handler is attached in the constructor, so the setting is read again on every
            // Loaded, not once.
            this.Loaded += OperationsSelect_Loaded;
        }

        private void OperationsSelect_Loaded(object sender,
         RoutedEventArgs e)
        {
            // Loaded can fire each time the control enters the visual tree; when it is not visible
            // the check is skipped and the property keeps its previous value.
            if (this.IsVisible)
            {
                if(SettingsHelper.GetWipeHddMenuAvailable())
                {
                    WipeClientDiskVisibility = Visibility.Visible;
                }
                else
                {
                    WipeClientDiskVisibility = Visibility.Collapsed;
                }
            }
        }  
    }
}
