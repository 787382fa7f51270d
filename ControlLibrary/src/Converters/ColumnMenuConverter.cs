/*
 * Tells a multi-binding whether a column falls inside the grid's frozen region: values[0] must be
 * the grid and values[1] the column's int display index. Convert stores both in fields that
 * ConvertBack then reads, so ConvertBack depends on an earlier Convert call.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using ControlLibrary.Controls.TorritixDataGrid;

namespace ControlLibrary.Converters
{
    [ValueConversion(typeof(Torritix_DataGrid), typeof(bool))]
    public class ColumnMenuConverter : IMultiValueConverter
    {
        private Torritix_DataGrid _dataGrid;
        private int _columnDisplayIndex;

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            _dataGrid = (Torritix_DataGrid)values[0];
            _columnDisplayIndex = (int)(values[1]);

            // Display indexes are zero-based, so with FrozenColumnCount 2, indexes 0 and 1 return
            // true and 2 returns false.
            if (_columnDisplayIndex < _dataGrid.FrozenColumnCount)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is bool && (bool)value)
            {
                _dataGrid.Columns.Move(_columnDisplayIndex, 0);
            }
            return null;
        }


    }
}
