/*
 * A grid template column that shows each row's value as an Image. Assigning Binding stores it,
 * recoerces the base column's IsReadOnly and SortMemberPath, and rebuilds the cell template. In
 * that template, the Image Source comes from Binding, while its size, stretch and alignment come
 * from this column's own dependency properties. The template is built only when Binding changes,
 * so a column whose Binding is never set gets no image template from this class.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;
using System.Windows.Controls;
using ControlLibrary.Controls.TorritixDataGrid;

namespace ControlLibrary.Controls.TorritixDataGrid
{
    public class Torritix_ImageColumn : System.Windows.Controls.DataGridTemplateColumn
    {       
        #region DependencyProperties
        /// <summary>
        /// NaN is WPF's automatic size, so by default each Image takes its size from its source and
        /// the cell.
        /// </summary>
        public static readonly DependencyProperty ImageWidthProperty = DependencyProperty.Register("ImageWidth",
                                                                         typeof(double),
                                                                         typeof(Torritix_ImageColumn),
                                                                         new FrameworkPropertyMetadata(Double.NaN));

        public static readonly DependencyProperty ImageHeightProperty = DependencyProperty.Register("ImageHeight",
                                                                         typeof(double),
                                                                         typeof(Torritix_ImageColumn),
                                                                         new FrameworkPropertyMetadata(Double.NaN));

        /// <summary>
        /// Uniform scales the picture to fit while keeping its aspect ratio.
        /// </summary>
        public static readonly DependencyProperty StretchProperty = DependencyProperty.Register("Stretch",
                                                                         typeof(Stretch),
                                                                         typeof(Torritix_ImageColumn),
                                                                         new FrameworkPropertyMetadata(Stretch.Uniform));

        public static readonly DependencyProperty StretchDirectionProperty = DependencyProperty.Register("StretchDirection",
                                                                         typeof(StretchDirection),
                                                                         typeof(Torritix_ImageColumn),
                                                                         new FrameworkPropertyMetadata(StretchDirection.Both));
        #endregion

        /// <summary>
        /// A plain field rather than a dependency property, so the column cannot itself be a
        /// binding target for it, and only the setter below reacts to changes.
        /// </summary>
        private BindingBase _binding;

        public virtual BindingBase Binding
        {
            get
            {
                return this._binding;
            }
            set
            {
                // Assigning the same instance again, or null while Binding is already null, does
                // nothing, so the template is not rebuilt.
                if (this.Binding != value)
                {
                    BindingBase oldValue = this._binding;
                    this._binding = value;
                    // Makes the base column rerun the coercion callbacks of these two properties
                    // now that the binding has changed.
                    this.CoerceValue(System.Windows.Controls.DataGridColumn.IsReadOnlyProperty);
                    this.CoerceValue(System.Windows.Controls.DataGridColumn.SortMemberPathProperty);
                    this.OnBindingChanged(oldValue, this._binding);
                }
            }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public double ImageWidth
        {
            get
            {
                return (double)this.GetValue(ImageWidthProperty);
            }
            set
            {
                this.SetValue(ImageWidthProperty, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public double ImageHeight
        {
            get
            {
                return (double)this.GetValue(ImageHeightProperty);
            }
            set
            {
                this.SetValue(ImageHeightProperty, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public Stretch Stretch
        {
            get
            {
                return (Stretch)this.GetValue(StretchProperty);
            }
            set
            {
                this.SetValue(StretchProperty, value);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Always)]
        [Category("Common Properties")]
        public StretchDirection StretchDirection
        {
            get
            {
                return (StretchDirection)this.GetValue(StretchDirectionProperty);
            }
            set
            {
                this.SetValue(StretchDirectionProperty, value);
            }
        }


        private void CreateCellTemplate()
        {
            // Builds a fresh template each time. The old CellTemplate is replaced, not edited.
            FrameworkElementFactory imageFactory; // Creates the image control as a CellTemplate
            DataTemplate cellTemplate;

            imageFactory = new FrameworkElementFactory(typeof(Image));

            BindingBase imageBinding = this.Binding;

            // Without a binding, the Image has no Source and the cells stay blank.
            if (imageBinding != null)
            {
                imageFactory.SetBinding(Image.SourceProperty, imageBinding);
            }

            Binding widthBinding = new Binding("ImageWidth");
            // Binding back to this column, rather than copying the values, means later changes to
            // ImageWidth, ImageHeight, Stretch or StretchDirection reach every cell without a
            // template rebuild.
            widthBinding.Source = this;
            imageFactory.SetBinding(Image.WidthProperty, widthBinding);

            Binding heightBinding = new Binding("ImageHeight");
            heightBinding.Source = this;
            imageFactory.SetBinding(Image.HeightProperty, heightBinding);

            Binding stretchBinding = new Binding("Stretch");
            stretchBinding.Source = this;
            imageFactory.SetBinding(Image.StretchProperty, stretchBinding);

            Binding stretchDirectionBinding = new Binding("StretchDirection");
            stretchDirectionBinding.Source = this;
            imageFactory.SetBinding(Image.StretchDirectionProperty, stretchDirectionBinding);


            imageFactory.SetValue(Image.VerticalAlignmentProperty, VerticalAlignment.Top); // Anchors the Image to the top of the parent Cell

            cellTemplate = new DataTemplate();
            cellTemplate.VisualTree = imageFactory;
            this.CellTemplate = cellTemplate;
        }

        protected virtual void OnBindingChanged(BindingBase oldBinding, BindingBase newBinding)
        {
            // Sends the property-change notification for Binding before the new template is
            // assigned.
            this.NotifyPropertyChanged("Binding");
            this.CreateCellTemplate();
        }

    }

}
