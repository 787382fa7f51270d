/*
 * Supplies a one-way multi-binding converter that returns true only when none of the bound values
 * counts as true, which is a negated OR.
 */
namespace Torritix.AMTPlugin.Presentation.Converters
{
    using System;
    using System.Linq;
    using System.Windows.Data;
    using System.Globalization;

    public class BoolNotOrMVConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return !Or(values);
        }

        private static bool Or(object[] values)
        {
            // Each value goes through Convert.ToBoolean. Any stops at the first true, and an empty
            // array gives false, so Convert then returns true.
            return values.Any(value => System.Convert.ToBoolean(value));
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
