/*
 * Converter that maps Visible to Hidden and maps both Hidden and Collapsed to Visible, using the
 * same mapping in both directions.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Converters
{
    public class OppositeVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The cast throws if the bound value is not a Visibility.
            if ((Visibility)value == Visibility.Visible)
            {
                return Visibility.Hidden;
            }
            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Convert(value, targetType, parameter, culture);
        }
    }
}
