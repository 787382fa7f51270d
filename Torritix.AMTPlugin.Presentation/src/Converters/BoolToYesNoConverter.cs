/*
 * Turns a boolean binding value into the yes or no message text from the application settings. On
 * the way back, any text other than the exact no text becomes true.
 */
using System;
using System.Windows.Data;
using System.Globalization;


namespace Torritix.AMTPlugin.Presentation.Converters
{
    public class BoolToYesNoConverter : IValueConverter
    {
        /// <summary>
        /// Both texts are read once, when the class is initialized, so later changes to these
        /// settings are not seen here.
        /// </summary>
        private static readonly string YES = Torritix.AMTPlugin.Presentation.Properties.Settings.Default.Msg_YES;
        private static readonly string NO = Torritix.AMTPlugin.Presentation.Properties.Settings.Default.Msg_NO;

        #region IValueConverter Members
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (System.Convert.ToBoolean(value) ? YES : NO);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (targetType != typeof(Boolean) && targetType != typeof(Boolean?))
            {
                throw new InvalidOperationException("The target must be a boolean");
            }

            return (((string)value).Equals(NO) ? false : true);
        }
        #endregion
    }
}
