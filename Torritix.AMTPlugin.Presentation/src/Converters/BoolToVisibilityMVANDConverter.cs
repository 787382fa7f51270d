/*
 * Combines several bound values into one Visibility for a multi-binding: Visible only when every
 * value converts to true, else Collapsed; the binding works one way only.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace Torritix.AMTPlugin.Presentation.Converters
{
    public class BoolToVisibilityMVANDConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An empty array gives Visible, and a value ToBoolean cannot convert, such as the
            // string "yes", throws and collapses the element.
            try
            {
                // Return Visible if all of the bindings are true
                return values.All(value => System.Convert.ToBoolean(value)) ? Visibility.Visible : Visibility.Collapsed;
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
