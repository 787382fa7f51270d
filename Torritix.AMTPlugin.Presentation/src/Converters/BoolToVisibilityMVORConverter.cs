/*
 * Combines several bound values into one Visibility for a multi-binding: Visible when at least one
 * value converts to true, else Collapsed; one way only.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Torritix.AMTPlugin.Presentation.Converters
{
    public class BoolToVisibilityMVORConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any stops at the first true value, so an unconvertible value collapses the element
            // only if it comes before a true one; an empty array gives Collapsed.
            try
            {
                // Return Visible if any bindings are true.
                return values.Any(value => System.Convert.ToBoolean(value)) ? Visibility.Visible : Visibility.Collapsed;
            }
            catch
            {
                return Visibility.Collapsed;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
