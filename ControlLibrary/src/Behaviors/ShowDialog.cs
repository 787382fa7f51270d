/*
 * Implements an Interactivity trigger action that opens a DialogBox when its trigger fires. By
 * default the trigger is a Click on a ButtonBase or a MouseLeftButtonDown on any other UIElement.
 * Every dialog setting, such as title, content, icon, size and footer, is a dependency property on
 * the action, so it can be set or bound in XAML. Invoke builds a new DialogBox on every firing,
 * copies all these values into it and then calls its ShowDialog; no dialog instance is kept
 * between firings.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.ObjectModel;
using System.Windows.Interactivity;
using System.Windows.Controls.Primitives;
using ControlLibrary.Controls.Dialog;

namespace ControlLibrary.Behaviors
{
    /// <summary>
    /// Windows Behavior to opens a dialog
    /// </summary>
    [DefaultTrigger(typeof(ButtonBase), typeof(System.Windows.Interactivity.EventTrigger), "Click")]
    [DefaultTrigger(typeof(UIElement), typeof(System.Windows.Interactivity.EventTrigger), "MouseLeftButtonDown")]
    public class ShowDialog : TriggerAction<FrameworkElement>
    {
        
        #region Public Properties

        //Dialog Type to parse in xaml.
        public DialogTypes DialogType
        {
            get { return (DialogTypes)GetValue(DialogTypeProperty); }
            set { SetValue(DialogTypeProperty, value); }
        }
        //Icon Type to parse in xaml.
        public IconType IconType
        {
            get { return (IconType)GetValue(IconTypeProperty); }
            set { SetValue(IconTypeProperty, value); }
        }
        //Main Content of the Dialog.
        public object MainContent
        {
            get { return (object)GetValue(MainContentProperty); }
            set { SetValue(MainContentProperty, value); }
        }
        //Title to be displayed on Dialog.
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        //Content that will be displayed on the footer section of the Dialog.
        public ObservableCollection<UIElement> FooterContent
        {
            get { return (ObservableCollection<UIElement>)GetValue(FooterContentProperty); }
            set { SetValue(FooterContentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the width of the dialog.
        /// </summary>
        /// <value>The width of the dialog.</value>
        public double Width
        {
            get { return (double)GetValue(WidthProperty); }
            set { SetValue(WidthProperty, value); }
        }

        /// <summary>
        /// Gets or sets the height of the dialog.
        /// </summary>
        /// <value>The height of the dialog.</value>
        public double Height
        {
            get { return (double)GetValue(HeightProperty); }
            set { SetValue(HeightProperty, value); }
        }

        //Whether display "Do not show this again" box.
        public bool EnableDoNotShowThisAgain
        {
            get { return (bool)GetValue(EnableDoNotShowThisAgainProperty); }
            set { SetValue(EnableDoNotShowThisAgainProperty, value); }
        }

        /// <summary>
        /// Gets or sets the vertical alignment of the dialog content.
        /// </summary>
        /// <value>The vertical alignment of the dialog content.</value>
        public VerticalAlignment VerticalContentAlignment
        {
            get { return (VerticalAlignment)GetValue(VerticalContentAlignmentProperty); }
            set { SetValue(VerticalContentAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the size of the content.
        /// </summary>
        /// <value>The size of the content.</value>
        public SizeToContent SizeToContent
        {
            get { return (SizeToContent)GetValue(SizeToContentProperty); }
            set { SetValue(SizeToContentProperty, value); }
        }

        #endregion

        #region Public Dependency Properties

        /// <summary>
        /// Unless set in XAML, DialogType is DialogTypes.Normal and IconType is IconType.Warning.
        /// </summary>
        public static readonly DependencyProperty DialogTypeProperty = DependencyProperty.Register("DialogType", typeof(DialogTypes), typeof(ShowDialog), new FrameworkPropertyMetadata(DialogTypes.Normal));
        public static readonly DependencyProperty IconTypeProperty = DependencyProperty.Register("IconType", typeof(IconType), typeof(ShowDialog), new FrameworkPropertyMetadata(IconType.Warning));
        public static readonly DependencyProperty MainContentProperty = DependencyProperty.Register("MainContent", typeof(object), typeof(ShowDialog));
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(ShowDialog));
        /// <summary>
        /// This default collection is a single instance shared by every ShowDialog, which is why
        /// the constructor assigns each action its own collection.
        /// </summary>
        public static readonly DependencyProperty FooterContentProperty = DependencyProperty.Register("FooterContent", typeof(ObservableCollection<UIElement>), typeof(ShowDialog), new FrameworkPropertyMetadata(new ObservableCollection<UIElement>()));

        /// <summary>
        /// Width and Height have no metadata, so unset they read as 0.0, and Invoke still copies
        /// that 0.0 into the dialog.
        /// </summary>
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register("Width", typeof(double), typeof(ShowDialog));
        public static readonly DependencyProperty HeightProperty = DependencyProperty.Register("Height", typeof(double), typeof(ShowDialog));
        /// <summary>
        /// The do-not-show-again option is on unless turned off; VerticalContentAlignment defaults
        /// to Stretch and SizeToContent to Manual.
        /// </summary>
        public static readonly DependencyProperty EnableDoNotShowThisAgainProperty = DependencyProperty.Register("EnableDoNotShowThisAgain", typeof(bool), typeof(ShowDialog), new FrameworkPropertyMetadata(true));

        /// <summary>
        /// Gets or set the vertical content alignment dependency property.
        /// </summary>
        /// <value>The vertical content alignment dependency property.</value>
        public static readonly DependencyProperty VerticalContentAlignmentProperty = DependencyProperty.Register("VerticalContentAlignment", typeof(VerticalAlignment), typeof(ShowDialog), new FrameworkPropertyMetadata(VerticalAlignment.Stretch)); 

        /// <summary>
        /// The Dependency Property for the SizeToContent property
        /// </summary>
        public static readonly DependencyProperty SizeToContentProperty = DependencyProperty.Register("SizeToContent", typeof(SizeToContent), typeof(ShowDialog), new FrameworkPropertyMetadata(SizeToContent.Manual)); 

        #endregion


        public ShowDialog()
        {
            // A local value here overrides the shared default, so footer elements added to one
            // action never show up in another.
            FooterContent = new ObservableCollection<UIElement>();
        }

        /// <summary>
        /// The trigger parameter is ignored; the dialog depends only on the action's property
        /// values at the moment of firing, so changed bindings take effect on the next firing.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            var dialogbox = new DialogBox();
            // A null Title is passed on as an empty string; every other value goes through
            // unchanged.
            dialogbox.Title = Title ?? string.Empty;
            dialogbox.MainContent = MainContent;
            dialogbox.Type = DialogType;
            dialogbox.IconType = IconType;
            dialogbox.FooterContent = FooterContent;
            dialogbox.Width = this.Width;
            dialogbox.Height = this.Height;
            dialogbox.SizeToContent = this.SizeToContent;
            dialogbox.EnableDoNotShowThisAgain = EnableDoNotShowThisAgain;
            dialogbox.VerticalContentAlignment = VerticalContentAlignment;
            // Called last, after every property is assigned, so the dialog opens fully configured.
            dialogbox.ShowDialog();

        }
}
}
