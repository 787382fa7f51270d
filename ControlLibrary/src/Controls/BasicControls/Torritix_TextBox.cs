/*
 * Text box carrying extra dependency properties for a label, the label's width, position and
 * alignment, and a watermark string, for its theme style to display. The class adds no behaviour
 * of its own. Overriding the default style key in the static constructor makes WPF apply the style
 * keyed to this type, so the label and watermark appear only if that style renders them.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace ControlLibrary.Controls.BasicControls
{
    public class Torritix_TextBox : TextBox
    {
        /// <summary>
        /// Label is typed object, so it can hold plain text or any element; it defaults to the text
        /// "Label:".
        /// </summary>
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(object), typeof(Torritix_TextBox), new FrameworkPropertyMetadata("Label:"));
        /// <summary>
        /// A NaN default means no fixed label width, which is WPF's convention for automatic
        /// sizing.
        /// </summary>
        public static readonly DependencyProperty LabelWidthProperty = DependencyProperty.Register("LabelWidth", typeof(double), typeof(Torritix_TextBox), new FrameworkPropertyMetadata(double.NaN));
        /// <summary>
        /// Defaults to Left, paired with the right alignment below.
        /// </summary>
        public static readonly DependencyProperty LabelPositionProperty = DependencyProperty.Register("LabelPosition", typeof(LabelPositions), typeof(Torritix_TextBox), new FrameworkPropertyMetadata(LabelPositions.Left));
        public static readonly DependencyProperty LabelAlignmentProperty = DependencyProperty.Register("LabelAlignment", typeof(HorizontalAlignment), typeof(Torritix_TextBox), new FrameworkPropertyMetadata(HorizontalAlignment.Right));
        public static readonly DependencyProperty WatermarkProperty = DependencyProperty.Register("Watermark", typeof(string), typeof(Torritix_TextBox), new FrameworkPropertyMetadata(string.Empty));

        static Torritix_TextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_TextBox), new FrameworkPropertyMetadata(typeof(Torritix_TextBox)));
        }

        /// <summary>
        /// The Category attribute groups these properties under Common Properties in the designer's
        /// property grid.
        /// </summary>
        [Category("Common Properties")]
        public object Label
        {
            get { return GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }
        [Category("Common Properties")]
        public double LabelWidth
        {
            get { return (double)GetValue(LabelWidthProperty); }
            set { SetValue(LabelWidthProperty, value); }
        }
        [Category("Common Properties")]
        public LabelPositions LabelPosition
        {
            get { return (LabelPositions)GetValue(LabelPositionProperty); }
            set { SetValue(LabelPositionProperty, value); }
        }
        [Category("Common Properties")]
        public HorizontalAlignment LabelAlignment
        {
            get { return (HorizontalAlignment)GetValue(LabelAlignmentProperty); }
            set { SetValue(LabelAlignmentProperty, value); }
        }
        /// <summary>
        /// Watermark has no Category attribute, so the designer lists it in its default group; its
        /// value is empty by default.
        /// </summary>
        public string Watermark
        {
            get { return (string)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        /// <summary>
        /// Nested enum, so code outside this class refers to it as Torritix_TextBox.LabelPositions.
        /// </summary>
        public enum LabelPositions
        {
            Left, Top,
        }

    }
}
