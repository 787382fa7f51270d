/*
 * Maps a bound value to true when it equals the converter parameter, and maps true back to that
 * parameter.
 */
using System;
using System.Windows.Data;

namespace Torritix.AMTPlugin.Presentation.Converters
{
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A false value returns Binding.DoNothing, so the source keeps its value.
            return value.Equals(true) ? parameter : Binding.DoNothing;
        }
    }
}
