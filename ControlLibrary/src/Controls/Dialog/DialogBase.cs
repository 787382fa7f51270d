/*
 * Provides the code side of a templated dialog, where header, main content, footer items, title,
 * dialog type and icon type are plain dependency properties for the template to show. Two flags
 * are derived rather than set by callers. IsContentAString follows MainContent through its change
 * callback. HasFooterContent follows the per-instance FooterContent collection through its
 * CollectionChanged handler and is refreshed again when the template is applied. Once the template
 * is applied, dragging its uiDragBorder with the left button moves the hosting window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace ControlLibrary.Controls.Dialog
{
    /// <summary>
    /// Hidden from IntelliSense and from the designer's browsable members.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public class DialogBase : Control
    {
        public DialogTypes Type
        {
            get { return (DialogTypes)GetValue(TypeProperty); }
            set { SetValue(TypeProperty, value); }
        }

        public static readonly DependencyProperty TypeProperty =
            DependencyProperty.Register("Type", typeof(DialogTypes), typeof(DialogBase), new FrameworkPropertyMetadata(DialogTypes.Normal));

        public IconType IconType
        {
            get { return (IconType)GetValue(IconTypeProperty); }
            set { SetValue(IconTypeProperty, value); }
        }

        public static readonly DependencyProperty IconTypeProperty =
            DependencyProperty.Register("IconType", typeof(IconType), typeof(DialogBase), new FrameworkPropertyMetadata(ControlLibrary.Controls.Dialog.IconType.Warning));

        public object HeaderContent
        {
            get { return GetValue(HeaderContentProperty); }
            set { SetValue(HeaderContentProperty, value); }
        }

        public static readonly DependencyProperty HeaderContentProperty =
            DependencyProperty.Register("HeaderContent", typeof(object), typeof(DialogBase));

        /// <summary>
        /// Keeps IsContentAString in step with MainContent: "Delete the file?" gives true, while a
        /// StackPanel or null gives false.
        /// </summary>
        private static void OnMainContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DialogBase theDialog = (DialogBase)d;
            theDialog.IsContentAString = theDialog.MainContent is string;
        }

        public object MainContent
        {
            get { return GetValue(MainContentProperty); }
            set { SetValue(MainContentProperty, value); }
        }

        public static readonly DependencyProperty MainContentProperty =
            DependencyProperty.Register("MainContent", typeof(object), typeof(DialogBase), new PropertyMetadata(OnMainContentChanged));

        private static void OnFooterContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DialogBase theDialog = (DialogBase)d;
            ObservableCollection<UIElement> oldItems = e.OldValue as ObservableCollection<UIElement>;
            if (oldItems != null) oldItems.CollectionChanged -= theDialog.FooterContent_CollectionChanged;
            ObservableCollection<UIElement> newItems = e.NewValue as ObservableCollection<UIElement>;
            if (newItems != null)
            {
                newItems.CollectionChanged -= theDialog.FooterContent_CollectionChanged;
                newItems.CollectionChanged += theDialog.FooterContent_CollectionChanged;
            }
            theDialog.HasFooterContent = newItems != null && newItems.Count > 0;
        }

        public ObservableCollection<UIElement> FooterContent
        {
            get { return (ObservableCollection<UIElement>)GetValue(FooterContentProperty); }
            set { SetValue(FooterContentProperty, value); }
        }

        /// <summary>
        /// The metadata default is one collection shared by every dialog, which is why the
        /// constructor replaces it with a fresh collection per instance.
        /// </summary>
        public static readonly DependencyProperty FooterContentProperty =
            DependencyProperty.Register("FooterContent", typeof(ObservableCollection<UIElement>), typeof(DialogBase), new FrameworkPropertyMetadata(new ObservableCollection<UIElement>(), OnFooterContentChanged));

        public bool HasFooterContent
        {
            get { return (bool)GetValue(HasFooterContentProperty); }
            set { SetValue(HasFooterContentProperty, value); }
        }

        public static readonly DependencyProperty HasFooterContentProperty =
            DependencyProperty.Register("HasFooterContent", typeof(bool), typeof(DialogBase), new FrameworkPropertyMetadata(false));

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(DialogBase));

        public bool EnableDoNotShowThisAgain
        {
            get { return (bool)GetValue(EnableDoNotShowThisAgainProperty); }
            set { SetValue(EnableDoNotShowThisAgainProperty, value); }
        }

        public static readonly DependencyProperty EnableDoNotShowThisAgainProperty =
            DependencyProperty.Register("EnableDoNotShowThisAgain", typeof(bool), typeof(DialogBase), new FrameworkPropertyMetadata(true));

        public bool IsContentAString
        {
            get { return (bool)GetValue(IsContentAStringProperty); }
            set { SetValue(IsContentAStringProperty, value); }
        }

        public static readonly DependencyProperty IsContentAStringProperty =
            DependencyProperty.Register("IsContentAString", typeof(bool), typeof(DialogBase), new FrameworkPropertyMetadata(false));

        static DialogBase()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(DialogBase), new FrameworkPropertyMetadata(typeof(DialogBase)));
        }

        public DialogBase()
        {
            SetValue(FooterContentProperty, new ObservableCollection<UIElement>());
            // Subscribing in the constructor means items added from markup already update
            // HasFooterContent before the template exists.
            FooterContent.CollectionChanged += FooterContent_CollectionChanged;
        }

        private void FooterContent_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Recomputed on every add, remove or clear, so it goes back to false once the last
            // footer item is removed.
            HasFooterContent = FooterContent.Count > 0;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must contain a Border named uiDragBorder; if it is absent, FindName
            // returns null and the subscription throws NullReferenceException.
            Border uiDragBorder = (Border)this.Template.FindName("uiDragBorder", this);
            uiDragBorder.MouseMove += border_MouseMove;

            // Sets the flag from the current count at the moment the template is applied.
            HasFooterContent = FooterContent.Count > 0;
        }

        private void border_MouseMove(object sender, MouseEventArgs e)
        {
            // DragMove is valid only while the left button is down, so moves without it are
            // ignored.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Moves whichever Window hosts the dialog, however deeply it is nested.
                Window ancestor = Window.GetWindow(this);
                if (ancestor != null) ancestor.DragMove();
            }
        }
    }
}
