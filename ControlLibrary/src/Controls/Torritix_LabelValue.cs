/*
 * Defines a content control that pairs a label with a value, plus a dotted-line switch and brush,
 * purely as a set of dependency properties. The static constructor points the default style key at
 * this type so the theme supplies the visual template. Every property here is a plain wrapper over
 * GetValue and SetValue, with no change callbacks, coercion or validation. The label and the value
 * each get their own foreground, size, weight, style and family, so the two parts can be styled
 * apart from the control's inherited font.
 */
namespace ControlLibrary.Controls
{
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;


    public class Torritix_LabelValue : ContentControl
    {
        /// <summary>
        /// With nothing set, an instance holds the placeholder text "Label:" for the label and an
        /// empty string, not null, for the value.
        /// </summary>
        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(object), typeof(Torritix_LabelValue), new FrameworkPropertyMetadata("Label:"));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(object), typeof(Torritix_LabelValue), new FrameworkPropertyMetadata(string.Empty));
        /// <summary>
        /// The dotted line is on by default. Its black SolidColorBrush default is created once here
        /// and shared by every instance that does not set its own brush.
        /// </summary>
        public static readonly DependencyProperty ShowDottedLineProperty = DependencyProperty.Register("ShowDottedLine", typeof(bool), typeof(Torritix_LabelValue), new FrameworkPropertyMetadata(true));
        public static readonly DependencyProperty DottedLineBrushProperty = DependencyProperty.Register("DottedLineBrush", typeof(Brush), typeof(Torritix_LabelValue), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Black)));

        // Label font property
        public static readonly DependencyProperty LabelForegroundProperty = DependencyProperty.Register("LabelForeground", typeof(Brush), typeof(Torritix_LabelValue), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Black)));
        /// <summary>
        /// Passing only a null callback gives these font properties no explicit default. WPF then
        /// falls back to the type's default: 0.0 for the size, the default FontWeight and FontStyle
        /// structs, and null for the family, unless a style or caller sets them.
        /// </summary>
        public static readonly DependencyProperty LabelFontSizeProperty = DependencyProperty.Register("LabelFontSize", typeof(double), typeof(Torritix_LabelValue), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        public static readonly DependencyProperty LabelFontWeightProperty = DependencyProperty.Register("LabelFontWeight", typeof(FontWeight), typeof(Torritix_LabelValue), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        public static readonly DependencyProperty LabelFontStyleProperty = DependencyProperty.Register("LabelFontStyle", typeof(FontStyle), typeof(Torritix_LabelValue), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        public static readonly DependencyProperty LabelFontFamilyProperty = DependencyProperty.Register("LabelFontFamily", typeof(FontFamily), typeof(Torritix_LabelValue), new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        // Value font property
        public static readonly DependencyProperty ValueForegroundProperty = DependencyProperty.Register("ValueForeground", typeof(Brush), typeof(Torritix_LabelValue), new FrameworkPropertyMetadata(new SolidColorBrush(Colors.Black)));
        /// <summary>
        /// Registered the same way as the label fonts, so an unset value font size reads back as
        /// 0.0 and an unset family as null.
        /// </summary>
        public static readonly DependencyProperty ValueFontSizeProperty = DependencyProperty.Register("ValueFontSize", typeof(double), typeof(Torritix_LabelValue), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        public static readonly DependencyProperty ValueFontWeightProperty = DependencyProperty.Register("ValueFontWeight", typeof(FontWeight), typeof(Torritix_LabelValue), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        public static readonly DependencyProperty ValueFontStyleProperty = DependencyProperty.Register("ValueFontStyle", typeof(FontStyle), typeof(Torritix_LabelValue), new FrameworkPropertyMetadata((PropertyChangedCallback)null));
        public static readonly DependencyProperty ValueFontFamilyProperty = DependencyProperty.Register("ValueFontFamily", typeof(FontFamily), typeof(Torritix_LabelValue), new FrameworkPropertyMetadata((PropertyChangedCallback)null));

        /// <summary>
        /// Runs once before the type is first used, so every instance resolves the style keyed by
        /// this type.
        /// </summary>
        static Torritix_LabelValue()
        {
            //This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            //This style is defined in themes\generic.xaml
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_LabelValue), new FrameworkPropertyMetadata(typeof(Torritix_LabelValue)));
        }

        /// <summary>
        /// Category groups the property in a designer's property grid and has no effect at runtime.
        /// </summary>
        [Category("Common Properties")]
        public object Label
        {
            // Typed as object, so the label can hold a string or any other content.
            get { return (object)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        [Category("Common Properties")]
        public object Value
        {
            get { return GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        [Category("Common Properties")]
        public bool ShowDottedLine
        {
            get { return (bool)GetValue(ShowDottedLineProperty); }
            set { SetValue(ShowDottedLineProperty, value); }
        }

        /// <summary>
        /// DottedLineBrush and the two foreground brushes carry no Category, so designers list them
        /// under their default grouping.
        /// </summary>
        public Brush DottedLineBrush
        {
            get { return (Brush)GetValue(DottedLineBrushProperty); }
            set { SetValue(DottedLineBrushProperty, value); }
        }

        public Brush LabelForeground
        {
            get { return (Brush)GetValue(LabelForegroundProperty); }
            set { SetValue(LabelForegroundProperty, value); }
        }

        [Category("Label Font")]
        public double LabelFontSize
        {
            // Unboxes the stored double; because the property type is double, an unset value
            // yields 0.0 rather than failing the cast.
            get { return (double)GetValue(LabelFontSizeProperty); }
            set { SetValue(LabelFontSizeProperty, value); }
        }

        [Category("Label Font")]
        public FontWeight LabelFontWeight
        {
            get { return (FontWeight)GetValue(LabelFontWeightProperty); }
            set { SetValue(LabelFontWeightProperty, value); }
        }

        [Category("Label Font")]
        public FontStyle LabelFontStyle
        {
            get { return (FontStyle)GetValue(LabelFontStyleProperty); }
            set { SetValue(LabelFontStyleProperty, value); }
        }

        [Category("Label Font")]
        public FontFamily LabelFontFamily
        {
            // Returns null while no family has been set on this instance or through a style.
            get { return (FontFamily)GetValue(LabelFontFamilyProperty); }
            set { SetValue(LabelFontFamilyProperty, value); }
        }

        public Brush ValueForeground
        {
            get { return (Brush)GetValue(ValueForegroundProperty); }
            set { SetValue(ValueForegroundProperty, value); }
        }

        [Category("Value Font")]
        public double ValueFontSize
        {
            // These setters store local values, which take precedence over any style setter for
            // the same property.
            get { return (double)GetValue(ValueFontSizeProperty); }
            set { SetValue(ValueFontSizeProperty, value); }
        }

        [Category("Value Font")]
        public FontWeight ValueFontWeight
        {
            get { return (FontWeight)GetValue(ValueFontWeightProperty); }
            set { SetValue(ValueFontWeightProperty, value); }
        }

        [Category("Value Font")]
        public FontStyle ValueFontStyle
        {
            get { return (FontStyle)GetValue(ValueFontStyleProperty); }
            set { SetValue(ValueFontStyleProperty, value); }
        }

        [Category("Value Font")]
        public FontFamily ValueFontFamily
        {
            get { return (FontFamily)GetValue(ValueFontFamilyProperty); }
            set { SetValue(ValueFontFamilyProperty, value); }
        }

    }
}
