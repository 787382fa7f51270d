/*
 * Presents content like a ContentPresenter, but when the content is a string and HasShadow is true
 * it shows it through a ShadowedTextBlock instead. ChooseTemplate builds a fresh DataTemplate in
 * code each time it is asked. It binds the text block's Text, Shadow and offsets to this
 * presenter, so later changes to those properties reach it without a new template. Any other
 * content, or a string with HasShadow false, goes to an inner plain ContentPresenter bound to the
 * same Content.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ControlLibrary.Primitives
{
    public class ShadowedContentPresenter : ContentPresenter
    {
        public static readonly DependencyProperty HasShadowProperty =
            DependencyProperty.Register("HasShadow", typeof(bool), typeof(ShadowedContentPresenter), new PropertyMetadata(true, OnHasShadowChanged));

        private static void OnHasShadowChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var presenter = (ShadowedContentPresenter)d;
            var content = presenter.Content;
            if (content is String)
            {
                // Passing the content through null marks the template stale, so ChooseTemplate runs again.
                presenter.SetCurrentValue(ContentProperty, null);
                presenter.SetCurrentValue(ContentProperty, content);
            }
        }

        /// <summary>
        /// The default brush is black with alpha 175 out of 255, about 69 percent opaque.
        /// </summary>
        public static readonly DependencyProperty ShadowProperty =
            DependencyProperty.Register("Shadow", typeof(SolidColorBrush), typeof(ShadowedContentPresenter), new PropertyMetadata(new SolidColorBrush(Color.FromArgb(175, 0, 0, 0))));

        public static readonly DependencyProperty ShadowXOffsetProperty =
            DependencyProperty.Register("ShadowXOffset", typeof(Double), typeof(ShadowedContentPresenter), new PropertyMetadata(2.0));

        public static readonly DependencyProperty ShadowYOffsetProperty =
            DependencyProperty.Register("ShadowYOffset", typeof(Double), typeof(ShadowedContentPresenter), new PropertyMetadata(2.0));

        /// <summary>
        /// Gets or sets wether or not to aply a Shadow Effect to the underlying text if Content is a String.
        /// </summary>
        [System.ComponentModel.Description("Enables or Disables the Shadow when content is a string")]
        [System.ComponentModel.Category("Common Properties")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public bool HasShadow
        {
            get { return (bool)GetValue(HasShadowProperty); }
            set { SetValue(HasShadowProperty, value); }
        }

        public SolidColorBrush Shadow
        {
            get { return (SolidColorBrush)GetValue(ShadowProperty); }
            set { SetValue(ShadowProperty, value); }
        }

        /// <summary>
        /// Gets or sets the x-offset that specifies the left-right distance of the text shadow from the live text
        /// </summary>
        [System.ComponentModel.Description("The horizontal offset of the shadow")]
        [System.ComponentModel.Category("Common Properties")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public Double ShadowXOffset
        {
            get { return (Double)GetValue(ShadowXOffsetProperty); }
            set { SetValue(ShadowXOffsetProperty, value); }
        }

        /// <summary>
        /// Gets or sets the y-offset that specifies the top-bottom distance of the text shadow from the live text 
        /// </summary>
        [System.ComponentModel.Description("The vertical offset of the shadow.")]
        [System.ComponentModel.Category("Common Properties")]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
        public Double ShadowYOffset
        {
            get { return (Double)GetValue(ShadowYOffsetProperty); }
            set { SetValue(ShadowYOffsetProperty, value); }
        }

        static ShadowedContentPresenter()
        {
            // A null default style key means no theme style is looked up for this type, unlike the
            // other controls in this library.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(ShadowedContentPresenter), new FrameworkPropertyMetadata(null));
        }

        protected override DataTemplate ChooseTemplate()
        {
            DataTemplate shadowTemplate;
            // Both conditions are needed: "Save" with HasShadow true gets the shadow, while the
            // number 42, or "Save" with HasShadow false, takes the plain branch.
            if (Content is String && HasShadow)
            {
                shadowTemplate = new DataTemplate();
                shadowTemplate.DataType = typeof(ShadowedContentPresenter);

                var shadowedTextBlock = new FrameworkElementFactory(typeof(ShadowedTextBlock));
                // Source is set to this presenter so the paths resolve against its own properties,
                // not against the template's data context.
                shadowedTextBlock.SetBinding(ShadowedTextBlock.TextProperty, new Binding("Content") { Source = this });
                shadowedTextBlock.SetBinding(ShadowedTextBlock.ShadowProperty, new Binding("Shadow") { Source = this });
                shadowedTextBlock.SetBinding(ShadowedTextBlock.ShadowXOffsetProperty, new Binding("ShadowXOffset") { Source = this });
                shadowedTextBlock.SetBinding(ShadowedTextBlock.ShadowYOffsetProperty, new Binding("ShadowYOffset") { Source = this });

                shadowTemplate.VisualTree = shadowedTextBlock;
                return shadowTemplate;
            }
            else
            {
                var notShadowTemplate = new DataTemplate();
                notShadowTemplate.DataType = typeof(ShadowedContentPresenter);

                // The plain ContentPresenter type is used rather than this class, so the inner
                // presenter does not run this ChooseTemplate again and nest without end.
                var contentPresenter = new FrameworkElementFactory(typeof(ContentPresenter));
                // The inner presenter then shows the content by the standard rules, for example a
                // UIElement as itself.
                contentPresenter.SetBinding(ContentPresenter.ContentProperty, new Binding("Content") { Source = this });

                notShadowTemplate.VisualTree = contentPresenter;
                return notShadowTemplate;
            }
        }

    }
}
