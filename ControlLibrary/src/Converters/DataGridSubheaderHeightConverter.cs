/*
 * Computes, for a one-way binding, the tallest desired height among the subheader elements
 * attached to a grid's columns, so a shared subheader row can be sized to fit every one of them.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using ControlLibrary.Controls.TorritixDataGrid;

namespace ControlLibrary.Converters
{
    [ValueConversion(typeof(DataGrid), typeof(double))]
    public class DataGridSubheaderHeightConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double maxHeight = 0;

            foreach (var column in ((DataGrid)value).Columns)
            {

                if (column.GetValue(Torritix_DataGrid.SubheaderContentProperty) != null)
                {
                    // DesiredSize stays 0 until the element has been measured. For example,
                    // subheaders of 20 and 32 give 32, and a grid with no subheaders gives 0.
                    var currentHeight = (column.GetValue(Torritix_DataGrid.SubheaderContentProperty) as System.Windows.FrameworkElement).DesiredSize.Height;
                    maxHeight = Math.Max(currentHeight, maxHeight);
                }
            }

            return maxHeight;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
