/*
 * A UserControl base with a TargetUpdated handler that moves a combo box back to its first item
 * whenever its bound target is updated.
 */
using System.Windows.Controls;
using System.Windows.Data;

namespace Torritix.AMTPlugin.Presentation.UserControls.Common
{
    public class UserControlHelper : UserControl
    {
        public void ComboBoxTargetUpdated(object sender, DataTransferEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;

            if (comboBox != null)
                comboBox.SelectedIndex = 0;
        }
    }
}
