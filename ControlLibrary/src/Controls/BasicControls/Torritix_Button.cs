/*
 * Extends the WPF button with an IsEmphasized flag for its theme style and keeps that flag in step
 * with IsDefault. The static constructor sets this type's default style key and adds a change
 * callback to the inherited IsDefault property. Each time IsDefault flips, the callback copies its
 * new value into IsEmphasized.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace ControlLibrary.Controls.BasicControls
{
    public class Torritix_Button : System.Windows.Controls.Button
    {
        #region Properties
        /// <summary>
        /// False by default and without a callback, so setting it directly leaves IsDefault
        /// untouched.
        /// </summary>
        public static readonly DependencyProperty IsEmphasizedProperty = DependencyProperty.Register("IsEmphasized", typeof(bool), typeof(Torritix_Button), new FrameworkPropertyMetadata(false));
        #endregion

        #region Constructors
        static Torritix_Button()
        {
            //This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            //This style is defined in themes\generic.xaml
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_Button), new FrameworkPropertyMetadata(typeof(Torritix_Button)));
            // Overridden metadata merges with the base Button's, so the base IsDefault handling
            // still runs before OnIsDefaultButtonChanged.
            IsDefaultProperty.OverrideMetadata(typeof(Torritix_Button), new FrameworkPropertyMetadata(false, new PropertyChangedCallback(OnIsDefaultButtonChanged)));
        }

        #endregion

        #region Methods (public, private, protected)

        [Category("Common Properties")]
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Description("This property makes the button orange to show the emphasised state")]
        public bool IsEmphasized
        {
            get { return (bool)GetValue(IsEmphasizedProperty); }
            set { SetValue(IsEmphasizedProperty, value); }
        }

        private static void OnIsDefaultButtonChanged(DependencyObject instance, DependencyPropertyChangedEventArgs args)
        {
            Torritix_Button button = instance as Torritix_Button;
            if (button != null)
            {
                // Writes a local value, so an IsEmphasized set by hand lasts only until IsDefault
                // next changes.
                if ((bool)args.NewValue)
                {
                    button.IsEmphasized = true;
                }
                else
                {
                    button.IsEmphasized = false;
                }
            }
        }
        #endregion

    }
}
