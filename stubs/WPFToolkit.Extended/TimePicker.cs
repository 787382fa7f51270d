/*
 * Stand-in for the Extended WPF Toolkit's TimePicker (assembly WPFToolkit.Extended), which no served
 * package holds. Like the real one it starts with no value; the schedule page binds Value to its
 * model's Time. It is a text box: a time typed in (as DateTime parses it, e.g.
 * "14:30" or "2:30 PM") becomes Value; text that is no time leaves Value as it was.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Windows.Controls
{
    public class TimePicker : TextBox
    {
        private bool _typing;

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(DateTime?), typeof(TimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public DateTime? Value
        {
            get { return (DateTime?)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            TimePicker picker = (TimePicker)d;
            if (picker._typing)
                return; // the text being typed stays; leaving the box shows the time kept
            DateTime? time = (DateTime?)e.NewValue;
            picker.Text = time.HasValue ? time.Value.ToShortTimeString() : string.Empty;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            DateTime time;
            _typing = true;
            if (DateTime.TryParse(Text, out time))
                Value = DateTime.Today.Add(time.TimeOfDay);
            _typing = false;
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            Text = Value.HasValue ? Value.Value.ToShortTimeString() : string.Empty;
        }
    }
}
