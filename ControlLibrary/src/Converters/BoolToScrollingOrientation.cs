/*
 * Maps a bool to a toolkit SelectiveScrollingOrientation for one-way bindings: true gives Vertical
 * and false gives Both.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;

namespace ControlLibrary.Converters
{
    [ValueConversion(typeof(bool), typeof(SelectiveScrollingOrientation))]
    public class BoolToScrollingOrientation : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast throws on null or on a value that is not a bool.
            return (bool) value ? SelectiveScrollingOrientation.Vertical : SelectiveScrollingOrientation.Both;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
