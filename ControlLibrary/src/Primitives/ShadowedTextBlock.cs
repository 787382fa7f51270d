/*
 * Draws a string twice in OnRender, first in a shadow brush at an offset and then in the
 * foreground brush at the origin, and sizes the control to the measured text. The four dependency
 * properties share one change callback that invalidates the visual, so any change to the text, the
 * shadow brush or either offset causes a redraw.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace ControlLibrary.Primitives
{
  public class ShadowedTextBlock : Control
  {

    static ShadowedTextBlock ()
    {
      // The properties are registered in the static constructor, before any instance exists, so
      // the static readonly fields below are set before they are used; the text defaults to
      // "Shadowed Text" and both offsets to 2.
      TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ShadowedTextBlock), new PropertyMetadata("Shadowed Text", new PropertyChangedCallback(OnContentChanged)));
      // The default shadow is black with alpha 0xaf, which is 175 of 255 or about 69% opaque.
      ShadowProperty = DependencyProperty.Register("Shadow", typeof(System.Windows.Media.SolidColorBrush), typeof(ShadowedTextBlock), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(0xaf, 0x00, 0x00, 0x00)), new PropertyChangedCallback(OnContentChanged)));
      ShadowXOffsetProperty = DependencyProperty.Register("ShadowXOffset", typeof(double), typeof(ShadowedTextBlock), new PropertyMetadata(2.0, new PropertyChangedCallback(OnContentChanged)));
      ShadowYOffsetProperty = DependencyProperty.Register("ShadowYOffset", typeof(double), typeof(ShadowedTextBlock), new PropertyMetadata(2.0, new PropertyChangedCallback(OnContentChanged)));
      // A null default style key means no theme style is looked up for this type, so all drawing
      // comes from OnRender.
      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ShadowedTextBlock), new FrameworkPropertyMetadata(null));
    }


    public static readonly DependencyProperty TextProperty;
    [Category("Common Properties")]
    [Description("The Text that you want displayed.")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public string Text
    {
      get { return (String)GetValue(TextProperty); }
      set { SetValue(TextProperty, value); }
    }


    public static readonly DependencyProperty ShadowProperty;
    /// <summary>
    /// Gets or sets the Shadow. This is how you can change the color of the shadow.
    /// </summary>
    public System.Windows.Media.SolidColorBrush Shadow
    {
      get { return (SolidColorBrush)GetValue(ShadowProperty); }
      set { SetValue(ShadowProperty, value); }
    }


    public static readonly DependencyProperty ShadowXOffsetProperty;
    [Category("Common Properties")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("The horizontal offset of the shadow")]
    public double ShadowXOffset
    {
      get { return (double)GetValue(ShadowXOffsetProperty); }
      set { SetValue(ShadowXOffsetProperty, value); }
    }


    public static readonly DependencyProperty ShadowYOffsetProperty;
    [Description("The vertical offset of the shadow.")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Category("Common Properties")]
    public double ShadowYOffset
    {
      get { return (double)GetValue(ShadowYOffsetProperty); }
      set { SetValue(ShadowYOffsetProperty, value); }
    }

    protected override void OnRender(DrawingContext dc)
    {
      // Null text draws nothing and leaves the size unchanged.
      if (Text == null)
      {
        return;
      }
      Typeface myTypeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
      FormattedText formattedText = new FormattedText(Text, new CultureInfo(""), FlowDirection.LeftToRight, myTypeface, FontSize, Foreground);
      FormattedText formattedTextShadow = new FormattedText(Text, new CultureInfo(""), FlowDirection.LeftToRight, myTypeface, FontSize, Shadow);
			
			// The shadow is drawn first so that the main text paints over it; with the default
			// offsets it appears 2 units to the right of and below each glyph.
			dc.DrawText(formattedTextShadow, new Point(ShadowXOffset, ShadowYOffset));
			dc.DrawText(formattedText, new Point(0, 0));

      // The size comes from the main text only; the shadow offsets are not added to it.
      Width = formattedText.Width;
      Height = formattedText.Height;
      Focusable = false;
    }

    private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
      // The cast always succeeds because the callback is registered only on this type's own
      // properties.
      ShadowedTextBlock me = (ShadowedTextBlock)d;
      me.InvalidateVisual();
    }
  }
}
