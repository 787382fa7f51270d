/*
 * Value converter that inverts a boolean in both directions, for binding one bool property to the
 * negation of another; it rejects any target type other than bool or nullable bool.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Torritix.AMTPlugin.Presentation.Converters
{
    public class BoolToOppositeBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(bool) && targetType != typeof(bool?))
                throw new InvalidOperationException("The target must be a boolean");
            // The unboxing cast throws on null or non-bool values.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof(bool) && targetType != typeof(bool?))
                throw new InvalidOperationException("The target must be a boolean");
            return !(bool)value;
        }
    }
}
