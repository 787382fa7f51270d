/*
 * Value converter that formats any bound value under the given culture as M/d/yyyy t, where t adds
 * the first letter of the AM/PM designator; a null value formats as an empty string.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;

namespace ControlLibrary.Controls.TorritixDataGrid
{
    [ValueConversion(typeof(object), typeof(string))]
    public class FormattingConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return string.Format(culture, "{0:M/d/yyyy t}", value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
