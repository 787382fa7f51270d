/*
 * Returns the same fixed marker text for every input. ConvertBack returns Binding.DoNothing, so no
 * bound source is ever written.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Torritix.AMTPlugin.Presentation.Converters
{
    public class XDocumentToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This value is a placeholder will be overwit by XDocumentToString MultivalueConverter
            return "SeeXDocumentToStringMVConverter";
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
