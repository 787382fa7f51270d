/*
 * Shows an element when the bound value is false and hides it when true, the reverse of the usual
 * boolean-to-visibility mapping. Hidden keeps the element's layout space, and ConvertBack maps
 * visibility back to a boolean.
 */
using System;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Converters
{
    /// <summary>
    /// Class to convert boolean to visibility.
    /// </summary>
    public class BoolToOppositeVisibilityConverter : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return System.Convert.ToBoolean(value) ? Visibility.Hidden : Visibility.Visible;
        }//End Convert

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only Visibility.Visible converts back to false. Hidden, Collapsed, or any value that
            // is not a Visibility all give true.
            return !(value is Visibility && (Visibility)value == Visibility.Visible);
        }
        #endregion
    }
}
