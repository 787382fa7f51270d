using System;
using System.Windows.Data;
using System.Globalization;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.Converters
{
    public class EnumToIntConverter : IValueConverter
    {
        /// <summary>
        /// Converts an enum value to its integer value.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value;
        }

        /// <summary>
        /// Converts an integer value back to an enum value of the target type.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int val = (int)value;
            if (!targetType.IsEnum)
            {
                throw new ArgumentException("Type must be an enum");
            }
            return Enum.Parse(targetType, val.ToString(), false);
        }
    }
}
