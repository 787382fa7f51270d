using System;
using System.Windows;
using System.Windows.Data;
using System.Globalization;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Converters
{
    [ValueConversion(typeof(int), typeof(HorizontalAlignment))]
    public class CountToHorizontalAlignmentConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            HorizontalAlignment result = HorizontalAlignment.Left;
            int nCount = 1; // the default target value

            try
            {
                int nValue = (int)value;

                if (parameter != null)
                    nCount = int.Parse(parameter as string); // the "parameter", if available, determines the target value

                if (nValue > nCount)
                {
                    // if there are multiple items, stretch the first one out
                    result = HorizontalAlignment.Stretch;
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
