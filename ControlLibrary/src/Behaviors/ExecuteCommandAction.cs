/*
 * Lets a System.Windows.Interactivity trigger run a RoutedCommand: when the trigger fires, Invoke
 * checks CanExecute and then calls Execute, both with the Parameter and Target set on the action.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace ControlLibrary.Behaviors
{
    public class ExecuteCommandAction : TriggerAction<FrameworkElement>
    {
        public static readonly DependencyProperty TargetProperty =
            DependencyProperty.Register("Target", typeof(UIElement), typeof(ExecuteCommandAction), new FrameworkPropertyMetadata((UIElement)null));
        public static readonly DependencyProperty ParameterProperty =
            DependencyProperty.Register("Parameter", typeof(object), typeof(ExecuteCommandAction));
        public static readonly DependencyProperty TargetCommandProperty =
            DependencyProperty.Register("TargetCommand", typeof(RoutedCommand), typeof(ExecuteCommandAction),
            new PropertyMetadata(new PropertyChangedCallback(TargetCommandChanged)));

        public UIElement Target
        {
            get { return (UIElement)GetValue(TargetProperty); }
            set { SetValue(TargetProperty, value); }
        }

        public object Parameter
        {
            get { return GetValue(ParameterProperty); }
            set { SetValue(ParameterProperty, value); }
        }

        [System.ComponentModel.Category("ExecuteCommandAction Properties")]
        [System.ComponentModel.Description("The Command that will be executed by this TriggerAction")]
        public RoutedCommand TargetCommand
        {
            get { return (RoutedCommand)GetValue(TargetCommandProperty); }
            set { SetValue(TargetCommandProperty, value); }
        }

        private static void TargetCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// The trigger's own argument is ignored and Parameter is passed instead. Target decides
        /// where routing starts, and a null Target makes WPF start from the element with keyboard
        /// focus. A missing command, or CanExecute returning false, makes the firing do nothing.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            if (TargetCommand != null && TargetCommand.CanExecute(Parameter, Target))
            {
                TargetCommand.Execute(Parameter, Target);
            }
        }
    }
}
