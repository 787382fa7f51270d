using System;
using System.Windows;
using System.Windows.Data;

namespace Torritix.AMTPlugin.Presentation.Converters
{
    /// <summary>
    /// Helper class.  Toggles the grid height based on whether the discrete row is visible or not.
    /// </summary>
    [ValueConversion(typeof(bool), typeof(GridLength))]
    public class BoolToHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(GridLength))
            {
                throw new InvalidOperationException("The target must be a height");
            }
            // The parameter must be two integers separated by ':'; a missing or badly formed token
            // throws.
            string[] tokens = ((string)parameter).Split(':');
            // Expecting a parameter such as "0:100" - the first value for true, the second for false
            return new GridLength((bool)value ? System.Convert.ToInt32(tokens[0]) : System.Convert.ToInt32(tokens[1]));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(GridLength))
            {
                throw new InvalidOperationException("The target must be a height");
            }
            // Returns the height for the negated value, e.g. with "0:100" the value true gives
            // 100.
            return Convert(!(bool)value, targetType, parameter, culture);
        }
    }
}
