/*
 * Declares a button, styled by the default style keyed by its type, that carries a collection of
 * data grid columns in ColumnList.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using System.Collections.ObjectModel;



namespace ControlLibrary.Controls
{
    public class Torritix_ColumnsButton : Button
    {

        /// <summary>
        /// Registered without a default or a change callback, so ColumnList is null until assigned
        /// and the button does not react when it is replaced.
        /// </summary>
        public static readonly DependencyProperty ColumnListProperty =
            DependencyProperty.Register("ColumnList", typeof(ObservableCollection<DataGridColumn>), typeof(Torritix_ColumnsButton), new FrameworkPropertyMetadata());

        public ObservableCollection<DataGridColumn> ColumnList
        {
            get { return (ObservableCollection<DataGridColumn>)GetValue(ColumnListProperty); }
            set { SetValue(ColumnListProperty, value); }
        }


        static Torritix_ColumnsButton()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_ColumnsButton), new FrameworkPropertyMetadata(typeof(Torritix_ColumnsButton)));
        }

        public Torritix_ColumnsButton()
        {
        }
    }
}
