/*
 * Defines a template data grid column that shows two bound values side by side in each cell. Its
 * header holds a centred title and two sub-headers. Setting Value1 or Value2 stores the binding,
 * re-coerces the base column's IsReadOnly and SortMemberPath, and rebuilds the cell template from
 * both current bindings. Changing either sub-header rebuilds the header template, whose text binds
 * back to the column itself. Templates are built in code with FrameworkElementFactory, so each
 * rebuild replaces CellTemplate or HeaderTemplate as a whole. Until a value or sub-header is set,
 * this class generates no template.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace ControlLibrary.Controls.TorritixDataGrid
{
    public class Torritix_ColumnPaired : System.Windows.Controls.DataGridTemplateColumn
    {
        /// <summary>
        /// Because OnSubHeadersChanged is the change callback, the header template is built only
        /// when a sub-header changes; setting only Header leaves HeaderTemplate untouched.
        /// </summary>
        public static readonly DependencyProperty SubHeader1Property = DependencyProperty.Register(
            "SubHeader1",
            typeof(string),
            typeof(Torritix_ColumnPaired),
            new FrameworkPropertyMetadata(OnSubHeadersChanged));

        /// <summary>
        /// Shares SubHeader1's callback, so a change to either sub-header rebuilds the whole
        /// header.
        /// </summary>
        public static readonly DependencyProperty SubHeader2Property = DependencyProperty.Register(
           "SubHeader2",
           typeof(string),
           typeof(Torritix_ColumnPaired),
           new FrameworkPropertyMetadata(OnSubHeadersChanged));

        /// <summary>
        /// Backing field for Value1. It is a plain field, not a dependency property, so Value1
        /// cannot be styled or be a binding target itself.
        /// </summary>
        System.Windows.Data.BindingBase _value1;

        public virtual System.Windows.Data.BindingBase Value1
        {
            get
            {
                return this._value1;
            }
            set
            {
                // Compares references: assigning the same binding object again skips the rebuild,
                // while a distinct but identical binding still triggers one.
                if (this._value1 != value)
                {
                    System.Windows.Data.BindingBase oldValue = this._value1;
                    this._value1 = value;
                    // Makes the base column re-evaluate IsReadOnly and SortMemberPath now that the
                    // bindings have changed.
                    base.CoerceValue(System.Windows.Controls.DataGridColumn.IsReadOnlyProperty);
                    base.CoerceValue(System.Windows.Controls.DataGridColumn.SortMemberPathProperty);
                    // Runs last, after the field holds the new binding, because the rebuild reads
                    // Value1 and Value2 back through their getters.
                    this.OnValue1Changed(oldValue, this._value1);
                }
            }
        }

        private System.Windows.Data.BindingBase _value2;

        public virtual System.Windows.Data.BindingBase Value2
        {
            get
            {
                return this._value2;
            }
            set
            {
                // Same rules as Value1: a reference check, then re-coercion, then a rebuild of the
                // shared cell template.
                if (this._value2 != value)
                {
                    System.Windows.Data.BindingBase oldValue = this._value2;
                    this._value2 = value;
                    base.CoerceValue(System.Windows.Controls.DataGridColumn.IsReadOnlyProperty);
                    base.CoerceValue(System.Windows.Controls.DataGridColumn.SortMemberPathProperty);
                    this.OnValue2Changed(oldValue, this._value2);
                }
            }
        }

        public string SubHeader1
        {
            get
            {
                return (string)GetValue(SubHeader1Property);
            }
            set
            {
                SetValue(SubHeader1Property, value);
            }
        }

        public string SubHeader2
        {
            get
            {
                return (string)GetValue(SubHeader2Property);
            }
            set
            {
                SetValue(SubHeader2Property, value);
            }
        }

        /// <summary>
        /// Builds the cell as a Grid given two ColumnDefinitions on load. The first TextBlock sits
        /// in column 0 with an 8-unit right margin, and the second in column 1 with an 8-unit left
        /// margin, which leaves 16 units between the two values. A 1-unit-wide Border on the right
        /// edge serves as a vertical divider. Both values are always rendered into one template, so
        /// changing either binding rebuilds both halves.
        /// </summary>
        private void CreateCellTemplate()
        {
            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));

            grid.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(OnCellGridLoaded));

            FrameworkElementFactory textBlock1 = new FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
            textBlock1.SetValue(Grid.ColumnProperty, 0);
            textBlock1.SetValue(TextBlock.MarginProperty, new Thickness(0, 0, 8, 0));
            // The local copy shadows the property name; when the binding is null, that TextBlock's
            // Text is simply left unset.
            System.Windows.Data.BindingBase Value1 = this.Value1;
            if (Value1 != null)
            {
                textBlock1.SetBinding(System.Windows.Controls.TextBlock.TextProperty, Value1);
            }

            grid.AppendChild(textBlock1);

            FrameworkElementFactory textBlock2 = new FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
            textBlock2.SetValue(Grid.ColumnProperty, 1);
            textBlock2.SetValue(TextBlock.MarginProperty, new Thickness(8, 0, 0, 0));
            System.Windows.Data.BindingBase Value2 = this.Value2;
            if (Value2 != null)
            {
                textBlock2.SetBinding(System.Windows.Controls.TextBlock.TextProperty, Value2);
            }
            grid.AppendChild(textBlock2);

            FrameworkElementFactory rightBorder = new FrameworkElementFactory(typeof(System.Windows.Controls.Border));
            rightBorder.SetValue(Border.WidthProperty, 1.0);
            rightBorder.SetValue(Border.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            // The divider's colour follows VerticalGridLinesBrush on the nearest Torritix_DataGrid
            // ancestor. Outside such a grid the ancestor lookup finds no source, and the divider
            // gets no background.
            Binding b1 = new Binding("VerticalGridLinesBrush");
            b1.RelativeSource = new RelativeSource() { Mode = RelativeSourceMode.FindAncestor, AncestorType = typeof(Torritix_DataGrid) };
            rightBorder.SetBinding(Border.BackgroundProperty, b1);
            // Negative top and bottom margins of 9 let the divider reach 9 units beyond the cell's
            // top and bottom edges.
            rightBorder.SetValue(Border.MarginProperty, new Thickness(0, -9, 0, -9));
            grid.AppendChild(rightBorder);

            // A fresh DataTemplate replaces the old one on every rebuild, so newly generated cells
            // use the latest pair of bindings.
            base.CellTemplate = new DataTemplate() { VisualTree = grid };

        }

        /// <summary>
        /// Builds the header as a Grid with two columns and two row definitions. The column's
        /// Header is centred across both columns on top, with SubHeader1 and SubHeader2 placed
        /// below it in columns 0 and 1. A 1-unit divider spanning two rows sits at the right edge
        /// of column 0. Each text is bound to the column object, so later edits to Header or a
        /// sub-header update the text without a rebuild.
        /// </summary>
        private void CreateHeaderTemplate()
        {
            FrameworkElementFactory grid = new FrameworkElementFactory(typeof(Grid));

            grid.AddHandler(FrameworkElement.LoadedEvent, new RoutedEventHandler(OnHeaderGridLoaded));

            FrameworkElementFactory textBlock1 = new FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
            textBlock1.SetValue(Grid.ColumnSpanProperty, 2);
            textBlock1.SetValue(TextBlock.HorizontalAlignmentProperty, HorizontalAlignment.Center);
            textBlock1.SetValue(TextBlock.MarginProperty,  new Thickness(0, -2, -2, 2));
            Binding b1 = new Binding("Header");
            // A grid column is not part of the visual tree, so the template cannot reach it
            // through RelativeSource; setting Source to this instance binds each header element
            // directly to the column.
            b1.Source = (Torritix_ColumnPaired)this;
            textBlock1.SetBinding(System.Windows.Controls.TextBlock.TextProperty, b1);
            grid.AppendChild(textBlock1);

            FrameworkElementFactory textBlockSub1 = new FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
            textBlockSub1.SetValue(Grid.ColumnProperty, 0);
            textBlockSub1.SetValue(Grid.RowProperty, 1);
            textBlockSub1.SetValue(TextBlock.MarginProperty, new Thickness(0, 0, 6, 0));
            Binding bs1 = new Binding("SubHeader1");
            bs1.Source = (Torritix_ColumnPaired)this;
            textBlockSub1.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bs1);
            grid.AppendChild(textBlockSub1);


            FrameworkElementFactory textBlockSub2 = new FrameworkElementFactory(typeof(System.Windows.Controls.TextBlock));
            textBlockSub2.SetValue(Grid.ColumnProperty, 1);
            textBlockSub2.SetValue(Grid.RowProperty, 2);
            textBlockSub2.SetValue(TextBlock.MarginProperty, new Thickness(8, 0, 0, 0));
            Binding bs2 = new Binding("SubHeader2");
            bs2.Source = (Torritix_ColumnPaired)this;
            textBlockSub2.SetBinding(System.Windows.Controls.TextBlock.TextProperty, bs2);
            grid.AppendChild(textBlockSub2);

            FrameworkElementFactory rightBorder = new FrameworkElementFactory(typeof(System.Windows.Controls.Border));
            rightBorder.SetValue(Grid.ColumnProperty, 0);
            rightBorder.SetValue(Grid.RowProperty, 1);
            rightBorder.SetValue(Border.WidthProperty, 1.0);
            rightBorder.SetValue(Border.HorizontalAlignmentProperty, HorizontalAlignment.Right);
            // The divider takes its colour from the BorderBrush of the enclosing
            // DataGridColumnHeader, so it matches the header's own border.
            Binding b2 = new Binding("BorderBrush");
            b2.RelativeSource = new RelativeSource() { Mode = RelativeSourceMode.FindAncestor, AncestorType = typeof(DataGridColumnHeader) };
            rightBorder.SetBinding(Border.BackgroundProperty, b2);
            // Negative right and bottom margins let the divider reach 2.5 units past its cell's
            // right edge and 5 units past its bottom.
            rightBorder.SetValue(Border.MarginProperty, new Thickness(0, 0, -2.5, -5));
            rightBorder.SetValue(Grid.RowSpanProperty, 2);
            grid.AppendChild(rightBorder);

            base.HeaderTemplate = new DataTemplate() { VisualTree = grid };


        }

        /// <summary>
        /// Raises change notification for Value1 and then rebuilds the cell template. An override
        /// that skips the base call would stop the rebuild.
        /// </summary>
        protected virtual void OnValue1Changed(System.Windows.Data.BindingBase oldBinding, System.Windows.Data.BindingBase newBinding)
        {
            NotifyPropertyChanged("Value1");
            CreateCellTemplate();
        }

        protected virtual void OnValue2Changed(System.Windows.Data.BindingBase oldBinding, System.Windows.Data.BindingBase newBinding)
        {
            NotifyPropertyChanged("Value2");
            CreateCellTemplate();
        }

        /// <summary>
        /// Static callback shared by both sub-header properties. The sender is always a
        /// Torritix_ColumnPaired, since only that type registers these properties, so the cast
        /// holds; the callback then rebuilds that column's header template.
        /// </summary>
        private static void OnSubHeadersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Torritix_ColumnPaired current = (Torritix_ColumnPaired)d;
            current.CreateHeaderTemplate();
        }

        private static void OnCellGridLoaded(object sender, RoutedEventArgs e)
        {
            Grid g = (Grid)sender;
            if (g.ColumnDefinitions.Count == 0)
            {
                g.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
                g.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
            }
        }

        private static void OnHeaderGridLoaded(object sender, RoutedEventArgs e)
        {
            Grid g = (Grid)sender;
            OnCellGridLoaded(g, e);
            if (g.RowDefinitions.Count == 0)
            {
                g.RowDefinitions.Add(new RowDefinition());
                g.RowDefinitions.Add(new RowDefinition());
            }
        }
    }
}
