/*
 * Convert returns the same fixed string whatever value comes in, and ConvertBack returns
 * Binding.DoNothing, so the bound source is never written.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Converters
{
    public class XDocumentToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return "SeeXDocumentToStringMVConverter";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
