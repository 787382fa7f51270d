/*
 * Multi-binding converter that shows the configured yes message when any bound value converts to
 * true, and the no message otherwise; it only converts one way.
 */
using System;
using System.Linq;
using System.Windows.Data;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Properties;
using System.Windows;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Converters
{
    public class BoolToYesNoMVOrConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
             if (Or(values))
            {
                return YES;
            }

            return NO;
        }


        /// <summary>
        /// Both messages are read from settings once, when the type initializes, so later changes
        /// to the settings are not picked up.
        /// </summary>
        private static readonly string YES = Settings.Default.Msg_YES;
        private static readonly string NO = Settings.Default.Msg_NO;

        static bool Or(object[] values)
        {
            // An empty array gives NO, and a null value counts as false.
            return values.Any(value => System.Convert.ToBoolean(value));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
