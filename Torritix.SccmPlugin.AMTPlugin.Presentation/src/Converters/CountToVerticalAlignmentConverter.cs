using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Converters
{
    [ValueConversion(typeof(int), typeof(VerticalAlignment))]
    public class CountToVerticalAlignmentConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            VerticalAlignment result = VerticalAlignment.Center;
            int nCount = 1; // the default target value

            try
            {
                int nValue = (int)value;

                if (parameter != null)
                    nCount = int.Parse(parameter as string); // the "parameter", if available, determines the target value

                if (nValue > nCount)
                {
                    // if there are multiple items, stretch the first one out
                    result = VerticalAlignment.Stretch;
                }
            }
            catch { }
            // either return the result on success, or the default on failure
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
