/*
 * Value converter for column headers that passes values straight through; it supports one-way use
 * only, because converting back throws.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace ControlLibrary.Controls.TorritixDataGrid
{
    public class DataGridColumnHeaderConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns the value as-is and ignores the target type, parameter and culture.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
