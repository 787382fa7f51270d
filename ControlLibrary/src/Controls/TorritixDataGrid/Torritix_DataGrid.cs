/*
 * Extends the toolkit DataGrid with a header, an icon, an expand flag and bottom buttons, plus
 * IsLocked and SubheaderContent attached properties for columns. The DataGridLocking command moves
 * a column into or out of the frozen block. It first reorders Columns and then changes
 * FrozenColumnCount. That change reaches OnPropertyChanged, which rewrites IsLocked on every
 * column from its new position. Setting ScrollToRow scrolls to an item and selects it. The Plain
 * subclass keeps all of this under its own default style key.
 */
using ControlLibrary;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using ControlLibrary.Controls.BasicControls;


namespace ControlLibrary.Controls.TorritixDataGrid
{
    [Microsoft.Windows.Design.Features.FeatureAttribute(typeof(Torritix_DataGridDefaults))]
    public partial class Torritix_DataGrid : DataGrid
    {
        /// <summary>
        /// CommandBindings
        /// </summary>

        public static RoutedCommand DataGridLocking = new RoutedCommand();

        private ObservableCollection<Torritix_Button> _buttons;

        /// <summary>
        /// DependancyProperties
        /// </summary>

        // Attached Property for Locking Columns
        public static readonly DependencyProperty IsLockedProperty =
            DependencyProperty.RegisterAttached("IsLocked", typeof(bool), typeof(Torritix_DataGrid),
            new FrameworkPropertyMetadata(false));
       
        /// <summary>
        /// Attached, so it is set on individual columns; nothing in this class reads it.
        /// </summary>
        public static readonly DependencyProperty SubheaderContentProperty =
            DependencyProperty.RegisterAttached("SubheaderContent", typeof(object), typeof(Torritix_DataGrid), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(Torritix_DataGrid), new FrameworkPropertyMetadata("Header"));

        /// <summary>
        /// No default value is registered, so the constructor supplies each grid's own collection;
        /// otherwise Buttons would read as null.
        /// </summary>
        public static readonly DependencyProperty ButtonsProperty =
            DependencyProperty.Register("Buttons", typeof(ObservableCollection<Torritix_Button>), typeof(Torritix_DataGrid));

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(Torritix_DataGrid), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IsExpandableProperty =
            DependencyProperty.Register("IsExpandable", typeof(bool), typeof(Torritix_DataGrid), new FrameworkPropertyMetadata(false));

        /// <summary>
        /// Reads the flag that OnPropertyChanged writes; on a column it is true exactly when the
        /// column's index was below FrozenColumnCount at the last count change.
        /// </summary>
        public static bool GetIsLocked(DependencyObject d)
        {
            return (bool)d.GetValue(Torritix_DataGrid.IsLockedProperty);
        }

        public static void SetIsLocked(DependencyObject d, bool value)
        {
            d.SetValue(Torritix_DataGrid.IsLockedProperty, value);
        }

        public static object GetSubheaderContent(DependencyObject d)
        {
            return d.GetValue(Torritix_DataGrid.SubheaderContentProperty);
        }

        public static void SetSubheaderContent(DependencyObject d, object value)
        {
            d.SetValue(Torritix_DataGrid.SubheaderContentProperty, value);
        }

        /// <summary>
        /// CLR Properties
        /// </summary>

        [System.ComponentModel.Category("Common Properties")]
        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        [System.ComponentModel.Description("You can add Buttons to the bottom of the grid by clicking the '...' button")]
        public ObservableCollection<Torritix_Button> Buttons
        {
            get { return (ObservableCollection<Torritix_Button>)GetValue(ButtonsProperty); }
            set { SetValue(ButtonsProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public ImageSource Icon
        {
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        [System.ComponentModel.Category("Common Properties")]
        public bool IsExpandable
        {
            get { return (bool)GetValue(IsExpandableProperty); }
            set { SetValue(IsExpandableProperty, value); }
        }

        /// <summary>
        /// The change callback fires only when the value differs from the current one, so setting
        /// the same item twice does not scroll again.
        /// </summary>
        public static readonly DependencyProperty ScrollToRowProperty =
             DependencyProperty.Register("ScrollToRow", typeof(Object), typeof(Torritix_DataGrid), new FrameworkPropertyMetadata(OnScrollToRowChanged));

        public Object ScrollToRow
        {
            get { return (Object)GetValue(ScrollToRowProperty); }
            set { SetValue(ScrollToRowProperty, value); }
        }

        /// <summary>
        /// Static Constructor
        /// </summary>

        static Torritix_DataGrid()
        {
            // Makes the control look up the style keyed by its own type instead of the DataGrid
            // style.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_DataGrid), new FrameworkPropertyMetadata(typeof(Torritix_DataGrid)));
        }

        /// <summary>
        /// Standard Constructor
        /// </summary>

        public Torritix_DataGrid()
        {
            // Each instance gets its own collection, so buttons added to one grid never appear on
            // another.
            _buttons = new ObservableCollection<Torritix_Button>();
            Buttons = _buttons;

            // The binding sits on the grid itself, so the command is handled when it is executed
            // on this grid or routed up to it from an element inside it.
            CommandBindings.Add(new CommandBinding(Torritix_DataGrid.DataGridLocking, DataGridLocking_Executed, DataGridLocking_CanExecute));
        }
        /// <summary>
        /// A null value does nothing, leaving the current scroll position and selection as they
        /// are.
        /// </summary>
        private static void OnScrollToRowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var theDataGrid = (Torritix_DataGrid)d;

            if (e.NewValue != null)
            {
                theDataGrid.ScrollIntoView(e.NewValue);
                theDataGrid.SelectedItem = e.NewValue;
            }
        }

        /// <summary>
        /// Methods
        /// </summary>

        private void DataGridLocking_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // The parameter must be a boxed int column index; any other type makes the unboxing
            // throw InvalidCastException, and an index outside Columns makes the lookup throw.
            var value = ((int)e.Parameter);
            var removedColumn = this.Columns[value];
            // Removal comes first so the insert index below counts positions without this column.
            this.Columns.RemoveAt(value);

            //swap to unlocked
            if (value >= this.FrozenColumnCount)
            {
                // A column at or past the frozen boundary is placed right after the frozen block,
                // and the count grows to include it. Example: columns A B C D E with count 2 and
                // parameter 4 give A B E C D with count 3, so E becomes frozen.
                this.Columns.Insert(this.FrozenColumnCount, removedColumn);
                this.FrozenColumnCount++;
            }

            //swap to locked
            else
            {
                // A column inside the frozen block is placed in the last frozen slot, and the
                // count shrinks, leaving it as the first unfrozen column. Example: A B E C D with
                // count 3 and parameter 0 give B E A C D with count 2.
                this.Columns.Insert(this.FrozenColumnCount - 1, removedColumn);
                this.FrozenColumnCount--;
            }

            e.Handled = true;
        }

        private void DataGridLocking_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Only a FrozenColumnCount change refreshes the flags, and reordering Columns alone
            // does not touch them. This is why the locking handler changes the count after moving
            // the column.
            if (e.Property == DataGrid.FrozenColumnCountProperty)
            {
                for (int i = 0; i < this.Columns.Count; i++)
                {
                    if (i < this.FrozenColumnCount)
                    {
                        Torritix_DataGrid.SetIsLocked(this.Columns[i], true);
                    }
                    else
                    {
                        Torritix_DataGrid.SetIsLocked(this.Columns[i], false);
                    }
                }
            }
        }

    }

    /// <summary>
    /// Behaves the same as the base grid; only the default style key differs, so it can be given a
    /// separate look.
    /// </summary>
    public class Torritix_DataGridPlain : Torritix_DataGrid
    {
        static Torritix_DataGridPlain()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_DataGridPlain), new FrameworkPropertyMetadata(typeof(Torritix_DataGridPlain)));
        }

        public Torritix_DataGridPlain()
            :base()
        {
        }

    }
}
