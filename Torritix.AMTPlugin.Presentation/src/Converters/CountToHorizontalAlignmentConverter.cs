/*
 * Turns an item count into a horizontal alignment for WPF binding. Counts above a threshold give
 * Stretch and all others give Left. The threshold is 1 unless the converter parameter supplies
 * one.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Presentation.Converters {
    [ValueConversion(typeof(int), typeof(HorizontalAlignment))]
    public class CountToHorizontalAlignmentConverter : IValueConverter {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) {

            HorizontalAlignment result = HorizontalAlignment.Left;
            int countThreshold = 1;

            try {
                // get the count
                int numItems = (int)value;

                // see if an optional threshold  count is specified
                if (parameter != null) {
                    // The parameter must be a numeric string. Example: parameter "3" gives Stretch
                    // for count 4 and Left for count 3.
                    countThreshold = int.Parse(parameter as string);
                }

                // apply the test
                if (numItems > countThreshold) {
                    result = HorizontalAlignment.Stretch;
                }
            } catch (Exception ex) {
                Log.write(LogLevel.ERROR, ex.Message.ToString(), "GUI-CVT1: ");
            }
            return result;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            throw new NotImplementedException();
        }
    }
}
