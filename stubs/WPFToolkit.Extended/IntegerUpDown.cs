/*
 * Stand-in for the Extended WPF Toolkit's IntegerUpDown (assembly WPFToolkit.Extended), which no
 * served package holds. The plug-in screens set Minimum and Maximum and bind Value, with Mode=TwoWay
 * or with no mode (so Value binds two-way by default). It is a text box: the number typed becomes
 * Value, held within Minimum..Maximum; the Up and Down keys step it by one.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Microsoft.Windows.Controls
{
    public class IntegerUpDown : TextBox
    {
        private bool _typing;

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(int?), typeof(IntegerUpDown),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged, CoerceValue));

        public static readonly DependencyProperty MinimumProperty = DependencyProperty.Register("Minimum", typeof(int), typeof(IntegerUpDown),
            new PropertyMetadata(int.MinValue, OnRangeChanged));

        public static readonly DependencyProperty MaximumProperty = DependencyProperty.Register("Maximum", typeof(int), typeof(IntegerUpDown),
            new PropertyMetadata(int.MaxValue, OnRangeChanged));

        public int? Value
        {
            get { return (int?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        private static object CoerceValue(DependencyObject d, object value)
        {
            IntegerUpDown box = (IntegerUpDown)d;
            int? number = (int?)value;
            if (!number.HasValue)
                return value;
            if (number.Value < box.Minimum)
                return box.Minimum;
            if (number.Value > box.Maximum)
                return box.Maximum;
            return number;
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.CoerceValue(ValueProperty);
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            IntegerUpDown box = (IntegerUpDown)d;
            if (box._typing)
                return; // the text being typed stays; leaving the box shows the value kept
            int? number = (int?)e.NewValue;
            string text = number.HasValue ? number.Value.ToString() : string.Empty;
            if (box.Text != text)
                box.Text = text;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            int number;
            _typing = true;
            if (string.IsNullOrEmpty(Text))
                Value = null;
            else if (int.TryParse(Text, out number))
                Value = number;
            _typing = false;
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // shows the value kept when the text was not a number or lay outside the range
            Text = Value.HasValue ? Value.Value.ToString() : string.Empty;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            base.OnPreviewKeyDown(e);
            if (e.Key == Key.Up || e.Key == Key.Down)
            {
                int step = e.Key == Key.Up ? 1 : -1;
                Value = Value.HasValue ? Value.Value + step : (step > 0 ? Minimum : Maximum);
                e.Handled = true;
            }
        }
    }
}
