using System.Windows.Controls;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common
{
    public class UserControlHelper : UserControl
    {
        public void ComboBoxTargetUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            //this method is a temporary work around for misc 929
            //whose cause is unclear, so let's just fix the symptom, not the cause for now

            //THe problem is that, we have a combobox with dynamically generated items, when 
            //user selects the first item the combobox shows blank

            //after analysis, it is found that this is a behavior with a TwoWay binding and a null 
            //selection. In our case, the combobox's value and selectedItem are bound

            ComboBox cb = sender as ComboBox;

            if (cb != null)
                cb.SelectedIndex = 0;
        }
    }
}
