using System;
using System.Windows;
using System.Windows.Data;

namespace Torritix.AMTPlugin.Presentation.Converters
{
    /// <summary>
    /// Opposite of the BooltToVisibilityConverter, will display the visibility
    /// of a field in an opposite way.
    /// </summary>
    public class BoolToOppositeVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Converts a boolean and returns a visibility type
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // False gives Visible and true gives Hidden, so the element keeps its space in the
            // layout.
            return System.Convert.ToBoolean(value) ? Visibility.Hidden : Visibility.Visible;
        }

        /// <summary>
        /// converts back to this object.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Anything other than Visible maps back to true, mirroring Convert.
            return value is Visibility ? (Visibility)value != Visibility.Visible : System.Convert.ToBoolean(value);
        }
    }
}
