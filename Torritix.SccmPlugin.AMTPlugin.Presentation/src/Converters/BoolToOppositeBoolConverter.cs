/*
 * Negates a bool in both directions, so a binding can show the inverse of a source flag and write
 * the inverse back. Either direction throws when the target type is neither bool nor bool?.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Converters
{
    public class BoolToOppositeBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(bool) && targetType != typeof(bool?))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }
            // Value must be a non-null boxed bool, because the cast unboxes it before negating.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(bool) && targetType != typeof(bool?))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }
            return !(bool)value;
        }
    }
}
