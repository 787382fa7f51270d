/*
 * Maps a bool to one of two whole-number heights given in the converter parameter as
 * "trueHeight:falseHeight". It maps back to a bool by comparing a height with the first number.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Converters
{
    [ValueConversion(typeof(bool), typeof(GridLength))]
    public class BoolToHeightConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(GridLength))
            {
                throw new InvalidOperationException("The target must be a height");
            }
            string[] heights = ((string)parameter).Split(':');
            // Example: with parameter "120:0", true gives 120 and false gives 0. The result is
            // returned as a boxed int.
            return (bool)value ? System.Convert.ToInt32(heights[0]) : System.Convert.ToInt32(heights[1]);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(bool))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }
            string[] heights = ((string)parameter).Split(':');
            // Accepts either a GridLength or any value that System.Convert can turn into a double.
            double height = value is GridLength ? ((GridLength)value).Value : System.Convert.ToDouble(value);
            // Only the true height maps back to true: with "120:0", a height of 120 gives true,
            // while 0 or 50 give false.
            return height == System.Convert.ToInt32(heights[0]);
        }
    }
}
