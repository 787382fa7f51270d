/*
 * Converts an enum to its integer value for a binding, and parses an integer back into the
 * binding's enum target type.
 */
using System;
using System.Windows.Data;
using System.Globalization;

namespace Torritix.AMTPlugin.Presentation.Converters
{
    public class EnumToIntConverter : IValueConverter
    {

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing works only for enums whose underlying type is int; others throw
            // InvalidCastException.
            return (int)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int newValue = (int)value;

            if (!targetType.IsEnum)
            {
                throw new ArgumentException("Type must be an enum");
            }
            
            // Parsing the number string also accepts values the enum does not define, e.g. 7
            // yields that enum cast from 7.
            return Enum.Parse(targetType, newValue.ToString(), false);
        }

        #endregion
    }
}
