using System;
using System.Linq;
using System.Windows.Data;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Properties;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Converters
{
    public class EnumToBooleanConverter : IValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// Returns a boolean value indicating whether a RadioButton is checked based on the
        /// passed in enum value and the parameter enum value.
        /// </summary>
        public object Convert(System.Object value, System.Type targetType, System.Object parameter, System.Globalization.CultureInfo culture)
        {
            return value.Equals(parameter);
        }

       #region Members of IValueConverter

        /// <summary>
        /// Returns the enum value corresponding to the passed in boolean value.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (value.Equals(true)) ? parameter : Binding.DoNothing;
        }
        #endregion        

        #endregion
    }

    public class BoolToYesNoConverter : IValueConverter
    {
        private static readonly string YES = Settings.Default.Msg_YES;
        private static readonly string NO = Settings.Default.Msg_NO;

        public object Convert(System.Object value, System.Type targetType, System.Object parameter, System.Globalization.CultureInfo culture)
        {
            var val = System.Convert.ToBoolean(value) ? YES : NO;
            return val;
        }

        #region IValueConverter Members

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (targetType != typeof (bool) && targetType != typeof (bool?))
                throw new InvalidOperationException("The target must be a boolean");
            return (((string) value).Equals(NO) ? false : true);
        }

        #endregion
    }

    public class BoolNotOrMVConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        /// <summary>
        /// Returns the Not of the "Or" of all the values in the array of values
        /// values = array of one or more booleans
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return !Or(values);
        }

        static bool Or(object[] values)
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
