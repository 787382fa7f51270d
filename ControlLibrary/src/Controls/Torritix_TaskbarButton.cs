/*
 * Defines a Button subclass with three styling properties that its theme style can read:
 * HoverColor, PressedColor and Icon. Changes to the two brushes call OnPropertiesChanged, which
 * requests a redraw; Icon has no change callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ControlLibrary.Controls
{
    public class Torritix_TaskbarButton : Button
    {
        /// <summary>
        /// Identifies the HoverColor dependency property. 
        /// </summary>
        public static readonly DependencyProperty HoverColorProperty =
            DependencyProperty.Register("HoverColor", typeof(Brush), typeof(Torritix_TaskbarButton),
                new PropertyMetadata(new SolidColorBrush(Color.FromArgb(50, 255, 255, 255)), OnPropertiesChanged));
        /// <summary>
        /// Identifies the PressedColor dependency property. 
        /// </summary>
        public static readonly DependencyProperty PressedColorProperty =
            DependencyProperty.Register("PressedColor", typeof(Brush), typeof(Torritix_TaskbarButton),
                new PropertyMetadata(new SolidColorBrush(Color.FromArgb(50, 255, 255, 255)), OnPropertiesChanged));
        /// <summary>
        /// Identifies the Icon dependency property. 
        /// </summary>
        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(Torritix_TaskbarButton));


        static Torritix_TaskbarButton()
        {
            // Points the default style key at this type, so the theme style keyed on
            // Torritix_TaskbarButton is applied instead of the plain Button style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_TaskbarButton), new FrameworkPropertyMetadata(typeof(Torritix_TaskbarButton)));
        }

        /// <summary>
        /// Gets or sets a value indicating the color of the TaskbarButton when it is mouse over.
        /// </summary>
        /// <value>The color of the hover.</value>
        public Brush HoverColor
        {
            // Unless set, returns white with alpha 50 of 255, about 20 percent opaque.
            get { return (Brush)GetValue(HoverColorProperty); }
            set { SetValue(HoverColorProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating the color of the taskbar button when it is pressed.
        /// </summary>
        /// <value>The color of the pressed.</value>
        public Brush PressedColor
        {
            // Defaults to the same translucent white as HoverColor, so hover and pressed look
            // alike until one of them is set.
            get { return (Brush)GetValue(PressedColorProperty); }
            set { SetValue(PressedColorProperty, value); }
        }
        /// <summary>
        /// Gets or sets the icon.
        /// </summary>
        /// <value>The icon.</value>
        public ImageSource Icon
        {
            // Registered without metadata, so it defaults to null and changing it does not call
            // OnPropertiesChanged.
            get { return (ImageSource)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        #region Dependency Properties

        /// <summary>
        /// Raises the properties changed event when a DependencyProperty  is changed.
        /// </summary>
        /// <param name="d">The Dependency Object.</param>
        /// <param name="e">The EventArgs <see cref="System.Windows.DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void OnPropertiesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The as cast and null check make the callback ignore a DependencyObject that is not a
            // UIElement; InvalidateVisual makes the element render again with the new brush.
            UIElement element  = d as UIElement;
            if (element != null)
                element.InvalidateVisual();
        }

        #endregion

    }
}
