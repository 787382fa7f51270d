/*
 * Presents its Content through a template built in code. A string gets a wrapping, vertically
 * centered TextBlock, and any other content gets a nested ContentPresenter. Both templates bind to
 * this presenter's Content property, so later content changes flow into the generated element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ControlLibrary.Primitives
{
    /// <summary>
    /// ContentPresenter that, when given a text string, wraps the text in a TextBlock with 
    /// TextWrapping=true.
    /// </summary>
    public class WrappingContentPresenter : ContentPresenter
    {

        static WrappingContentPresenter()
        {
            // A null default style key means no theme style is looked up for this type.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WrappingContentPresenter), new FrameworkPropertyMetadata(null));
        }


        /// <summary>
        /// If the bound object is a string, then choose a data template wrapping a 
        /// textblock.  Otherwise return a data template holding a plain content presenter.
        /// </summary>
        /// <returns></returns>
        protected override DataTemplate ChooseTemplate()
        {
            if (Content is string)
            {
                var strTemplate = new DataTemplate();
                strTemplate.DataType = typeof(WrappingContentPresenter);

                FrameworkElementFactory textblock = new FrameworkElementFactory(typeof(TextBlock));
                // The Source is this presenter rather than the DataContext, so the TextBlock shows
                // the presenter's own Content.
                textblock.SetBinding(TextBlock.TextProperty, new Binding("Content") { Source = this });
                textblock.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
                textblock.SetValue(TextBlock.VerticalAlignmentProperty, VerticalAlignment.Center);

                strTemplate.VisualTree = textblock;

                return strTemplate;
            }
            else
            {
                // Non-string content, including null, falls through to a plain nested
                // ContentPresenter.
                var contentTemplate = new DataTemplate();
                contentTemplate.DataType = typeof(WrappingContentPresenter);

                FrameworkElementFactory presenter = new FrameworkElementFactory(typeof(ContentPresenter));
                presenter.SetBinding(ContentPresenter.ContentProperty, new Binding("Content") { Source = this });
                
                
                contentTemplate.VisualTree = presenter;

                return contentTemplate;
            }
        }

    }
}
