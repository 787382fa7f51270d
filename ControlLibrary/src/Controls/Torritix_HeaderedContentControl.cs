/*
 * Adds three dependency properties without change callbacks to a HeaderedContentControl. Its
 * default style key is set to its own type, so a theme style keyed by this type is applied.
 */
using System.Windows;
using System.Windows.Controls;
using System;

namespace ControlLibrary.Controls
{
  public class Torritix_HeaderedContentControl : HeaderedContentControl
  {
    static Torritix_HeaderedContentControl()
    {
      FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(Torritix_HeaderedContentControl), new FrameworkPropertyMetadata(typeof(Torritix_HeaderedContentControl)));
    }

    public bool IsEditable
    {
      get { return (bool)GetValue(IsEditableProperty); }
      set { SetValue(IsEditableProperty, value); }
    }

    /// <summary>
    /// IsEditable and IsInEditMode both default to false and have no callbacks or coercion, so
    /// nothing links them; IsInEditMode can be true while IsEditable is false.
    /// </summary>
    public static readonly DependencyProperty IsEditableProperty =
      DependencyProperty.Register("IsEditable", typeof(bool), typeof(Torritix_HeaderedContentControl), new FrameworkPropertyMetadata(false));

    public bool IsInEditMode
    {
      get { return (bool)GetValue(IsInEditModeProperty); }
      set { SetValue(IsInEditModeProperty, value); }
    }

    public static readonly DependencyProperty IsInEditModeProperty =
      DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(Torritix_HeaderedContentControl), new FrameworkPropertyMetadata(false));


    public object EditButtonText
    {
      get { return GetValue(EditButtonTextProperty); }
      set { SetValue(EditButtonTextProperty, value); }
    }
    /// <summary>
    /// Typed as object so the content can be a string or any element; it is null by default.
    /// </summary>
    public static readonly DependencyProperty EditButtonTextProperty =
           DependencyProperty.Register("EditButtonText", typeof(Object), typeof(Torritix_HeaderedContentControl), new FrameworkPropertyMetadata(null));
  }
}
