/*
 * Turns an item count into a vertical alignment for WPF binding. Counts above a threshold stretch
 * and all others stay centred. The threshold defaults to 1, and the converter parameter can
 * override it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.Converters
{
    [ValueConversion(typeof(int), typeof(VerticalAlignment))]
    public class CountToVerticalAlignmentConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            VerticalAlignment result = VerticalAlignment.Center;
            int countThreshold = 1;

            try
            {
                // get the count
                int numItems = (int) value;

                // see if an optional threshold was count specified
                if (parameter != null)
                {
                    // The parameter must be a numeric string. Example: with no parameter, count 2
                    // gives Stretch and counts 0 or 1 give Center.
                    countThreshold = int.Parse(parameter as string);
                }

                // apply the test
                if (numItems > countThreshold)
                {
                    result = VerticalAlignment.Stretch;
                }
            }
            catch (Exception ex)
            {
                Log.write(LogLevel.ERROR, ex.Message.ToString(), "GUI-CVT2: ");
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
