/*
 * Multi-binding converter that yields the Yes text when any bound value converts to true and the
 * No text otherwise. It converts in one direction only.
 */
using System;
using System.Linq;
using System.Windows.Data;
using Torritix.AMTPlugin.Presentation.Properties;

namespace Torritix.AMTPlugin.Presentation.Converters
{
    public class BoolToYesNoMVOrConverter : IMultiValueConverter
    {
        private static readonly string YES = Settings.Default.Msg_YES;
        private static readonly string NO = Settings.Default.Msg_NO;

        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return Or(values) ? (object)YES : (object)NO;
        }

        /// <summary>
        /// Convert.ToBoolean turns null into false and parses "True"/"False" strings. Any stops at
        /// the first true value, and an empty array gives false, which shows NO.
        /// </summary>
        private static bool Or(object[] values)
        {
            return values.Any(value => System.Convert.ToBoolean(value));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
