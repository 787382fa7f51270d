/*
 * Maps a bound string to Visibility: null, empty or non-string values give Collapsed and any other
 * string gives Visible.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Torritix.AMTPlugin.Presentation.Converters
{
    [ValueConversion(typeof(string), typeof(Visibility))]//used to know the input and output types ahead of time
    public class EmptyStringToVisibilityConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // The as cast turns a non-string value into null, so a number or other object also
                // collapses.
                return String.IsNullOrEmpty(value as string) ? Visibility.Collapsed : Visibility.Visible;
            }
            catch
            {
                return System.Windows.Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Bindings using this converter must be one-way, because reverse conversion always
            // throws.
            throw new NotSupportedException();
        }

        #endregion
    }

}
