/*
 * Shows modal message dialogs built on DialogBox, mirroring the MessageBox.Show overloads. Every
 * Show overload first calls CreateDialog, which replaces the shared dialog, resets the shared
 * result to None, fills the footer with buttons and picks an icon. The overload then sets the
 * title, the header/footer type and the size, and blocks in ShowDialog. The click handlers write
 * the answer into the static result field and close the dialog, so Show hands back whatever the
 * clicked button stored. Because both fields are static, each call overwrites the state left by
 * the one before it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ControlLibrary.Controls;
using ControlLibrary.Controls.BasicControls;

namespace ControlLibrary.Controls.Dialog
{
    public static class Torritix_MessageBox
    {
        /// <summary>
        /// Replaced by CreateDialog on every Show call and read by the click handlers to close
        /// whichever dialog is current.
        /// </summary>
        private static DialogBox _dialogBox;

        /// <summary>
        /// Shared across calls; CreateDialog resets it, so closing without a button returns None.
        /// </summary>
        private static MessageBoxResult _result = MessageBoxResult.None;

        #region message box

        #region message only

        /// <summary>
        /// Message-only form: CreateDialog gets null buttons, which yields a single OK button, and
        /// the Exclamation image, which maps to the warning icon.
        /// </summary>
        public static MessageBoxResult Show(String messageBoxText)
        {
            CreateDialog(messageBoxText, null, MessageBoxImage.Exclamation);
            _dialogBox.Type = DialogTypes.NoHeaderOrFooter;
            // NaN width and height mean automatic size in WPF, letting
            // SizeToContent.WidthAndHeight fit the window to the message.
            _dialogBox.Width = Double.NaN;
            _dialogBox.Height = Double.NaN;
            _dialogBox.SizeToContent = SizeToContent.WidthAndHeight;
            // ShowDialog blocks here until a click handler or the window's own close ends the
            // dialog, so _result is read only after the user has answered.
            _dialogBox.ShowDialog();
            return _result;
        }
        
        /// <summary>
        /// Same as the message-only form, but the caller's width, height and SizeToContent replace
        /// the automatic sizing; passing SizeToContent.Manual keeps the given size.
        /// </summary>
        public static MessageBoxResult Show(String messageBoxText, double width, double height, SizeToContent sizeToContent)
        {
            CreateDialog(messageBoxText, null, MessageBoxImage.Exclamation);
            _dialogBox.Type = DialogTypes.NoHeaderOrFooter;
            _dialogBox.Width = width;
            _dialogBox.Height = height;
            _dialogBox.SizeToContent = sizeToContent;
            _dialogBox.ShowDialog();
            return _result;
        }
        
        #endregion

        #region mesage and caption

        /// <summary>
        /// Caption form: the caption becomes the title and the type is always NoFooter, even for an
        /// empty caption, unlike the overloads that take buttons.
        /// </summary>
        public static MessageBoxResult Show(String messageBoxText, String caption)
        {
            CreateDialog(messageBoxText, null, MessageBoxImage.Exclamation);
            _dialogBox.Title = caption;
            _dialogBox.Type = DialogTypes.NoFooter;
            _dialogBox.Width = Double.NaN;
            _dialogBox.Height = Double.NaN;
            _dialogBox.SizeToContent = SizeToContent.WidthAndHeight;
            _dialogBox.ShowDialog();
            return _result;
        }
        
        public static MessageBoxResult Show(String messageBoxText, String caption, double width, double height, SizeToContent sizeToContent)
        {
            CreateDialog(messageBoxText, null, MessageBoxImage.Exclamation);
            _dialogBox.Title = caption;
            _dialogBox.Type = DialogTypes.NoFooter;
            _dialogBox.Width = width;
            _dialogBox.Height = height;
            _dialogBox.SizeToContent = sizeToContent;
            _dialogBox.ShowDialog();
            return _result;
        }
       
        #endregion

        #region message caption buttons

        /// <summary>
        /// Shows the requested button set with the warning icon.
        /// </summary>
        public static MessageBoxResult Show(String messageBoxText, String caption, MessageBoxButton buttons)
        {
            CreateDialog(messageBoxText, buttons, MessageBoxImage.Exclamation);
            _dialogBox.Title = caption;
            _dialogBox.Width = Double.NaN;
            _dialogBox.Height = Double.NaN;
            _dialogBox.SizeToContent = SizeToContent.WidthAndHeight;
            // Only an exact empty string selects NoHeaderOrFooter; a null caption is not equal to
            // "" and so gets NoFooter like any other caption.
            if (caption == "")
            {
                _dialogBox.Type = DialogTypes.NoHeaderOrFooter;
            }
            else
            {
                _dialogBox.Type = DialogTypes.NoFooter;
            }
            _dialogBox.ShowDialog();
            return _result;
        }

        /// <summary>
        /// Sized variants repeat their automatic counterparts with the caller's width, height and
        /// SizeToContent.
        /// </summary>
        public static MessageBoxResult Show(String messageBoxText, String caption, MessageBoxButton buttons, double width, double height, SizeToContent sizeToContent)
        {
            CreateDialog(messageBoxText, buttons, MessageBoxImage.Exclamation);
            _dialogBox.Title = caption;
            _dialogBox.Width = width;
            _dialogBox.Height = height;
            _dialogBox.SizeToContent = sizeToContent;
            if (caption == "")
            {
                _dialogBox.Type = DialogTypes.NoHeaderOrFooter;
            }
            else
            {
                _dialogBox.Type = DialogTypes.NoFooter;
            }
            _dialogBox.ShowDialog();
            return _result;
        }
        #endregion

        #region message caption buttons image

        /// <summary>
        /// Full form: Icon goes through CreateDialog's image mapping, so MessageBoxImage.Hand shows
        /// the failure icon and MessageBoxImage.None shows no icon.
        /// </summary>
        public static MessageBoxResult Show(String messageBoxText, String caption, MessageBoxButton buttons, MessageBoxImage Icon)
        {
            CreateDialog(messageBoxText, buttons, Icon);
            _dialogBox.Title = caption;
            _dialogBox.Width = Double.NaN;
            _dialogBox.Height = Double.NaN;
            _dialogBox.SizeToContent = SizeToContent.WidthAndHeight;
            if (caption == "")
            {
                _dialogBox.Type = DialogTypes.NoHeaderOrFooter;
            }
            else
            {
                _dialogBox.Type = DialogTypes.NoFooter;
            }
            _dialogBox.ShowDialog();
            return _result;
        }

        public static MessageBoxResult Show(String messageBoxText, String caption, MessageBoxButton buttons, MessageBoxImage Icon, double width, double height, SizeToContent sizeToContent)
        {
            CreateDialog(messageBoxText, buttons, Icon);
            _dialogBox.Title = caption;
            _dialogBox.Width = width;
            _dialogBox.Height = height;
            _dialogBox.SizeToContent = sizeToContent;
            if (caption == "")
            {
                _dialogBox.Type = DialogTypes.NoHeaderOrFooter;
            }
            else
            {
                _dialogBox.Type = DialogTypes.NoFooter;
            }
            _dialogBox.ShowDialog();
            return _result;
        }
        #endregion

        #endregion

        /// <summary>
        /// Builds a fresh DialogBox for each call and resets _result, so no button or answer
        /// carries over from an earlier dialog. A null buttons value is handled like OK. Values set
        /// here, such as SizeToContent, are defaults the Show overloads may overwrite afterwards.
        /// </summary>
        private static void CreateDialog(String messageBoxText, MessageBoxButton? buttons, MessageBoxImage? icon)
        {
            _dialogBox = new DialogBox();
            _result = MessageBoxResult.None;
            _dialogBox.MainContent = messageBoxText;
            _dialogBox.SizeToContent = SizeToContent.WidthAndHeight;
            _dialogBox.VerticalContentAlignment = VerticalAlignment.Center;
            _dialogBox.HorizontalAlignment = HorizontalAlignment.Left;
            _dialogBox.EnableDoNotShowThisAgain = false;

            if (buttons == null || buttons == MessageBoxButton.OK)
            {
                // Each label is looked up as an application resource; if the key is missing or the
                // resource is not a string, the English text is used instead.
                Torritix_Button OK = new Torritix_Button()
                {
                    Content = Application.Current.TryFindResource("L_OK") as string ?? "OK"
                };
                // Sets the left padding to 16 and the right padding to 20, keeping the button's
                // own top and bottom padding.
                OK.Padding = new Thickness(16, OK.Padding.Top, 20, OK.Padding.Bottom);
                // IsDefault makes Enter activate OK.
                OK.IsDefault = true;
                OK.Click += new RoutedEventHandler(OKButton_Click);
                _dialogBox.FooterContent.Add(OK);
            }
            else if (buttons == MessageBoxButton.OKCancel)
            {
                Torritix_Button OK = new Torritix_Button()
                {
                    Content = Application.Current.TryFindResource("L_OK") as string ?? "OK"
                };
                OK.Padding = new Thickness(16, OK.Padding.Top, 20, OK.Padding.Bottom);
                OK.IsDefault = true;
                OK.Click += new RoutedEventHandler(OKButton_Click);

                Torritix_Button Cancel = new Torritix_Button()
                {
                    Content = Application.Current.TryFindResource("L_Cancel") as string ?? "Cancel"
                };
                Cancel.Click += new RoutedEventHandler(CancelButton_Click);

                _dialogBox.FooterContent.Add(OK);
                _dialogBox.FooterContent.Add(Cancel);
            }
            else if (buttons == MessageBoxButton.YesNo)
            {
                Torritix_Button Yes = new Torritix_Button()
                {
                    Content = Application.Current.TryFindResource("L_Yes") as string ?? "Yes"
                };
                Yes.Padding = new Thickness(16, Yes.Padding.Top, 20, Yes.Padding.Bottom);
                Yes.Click += new RoutedEventHandler(YesButton_Click);

                Torritix_Button No = new Torritix_Button()
                {
                    Content = Application.Current.TryFindResource("L_No") as string ?? "No"
                };
                No.Padding = new Thickness(16, No.Padding.Top, 20, No.Padding.Bottom);
                // In the Yes/No set the No button is the default, so pressing Enter answers No;
                // the Yes/No/Cancel set below makes Yes the default instead.
                No.IsDefault = true;
                No.Click += new RoutedEventHandler(NoButton_Click);

                _dialogBox.FooterContent.Add(Yes);
                _dialogBox.FooterContent.Add(No);
            }
            else if (buttons == MessageBoxButton.YesNoCancel)
            {
                Torritix_Button Yes = new Torritix_Button()
                {
                    Content = Application.Current.TryFindResource("L_Yes") as string ?? "Yes"
                };
                Yes.Padding = new Thickness(16, Yes.Padding.Top, 20, Yes.Padding.Bottom);
                Yes.IsDefault = true;
                Yes.Click += new RoutedEventHandler(YesButton_Click);


                Torritix_Button No = new Torritix_Button()
                {
                    Content = Application.Current.TryFindResource("L_No") as string ?? "No"
                };
                No.Padding = new Thickness(16, No.Padding.Top, 20, No.Padding.Bottom);
                No.Click += new RoutedEventHandler(NoButton_Click);
                
                Torritix_Button Cancel = new Torritix_Button()
                {
                    Content = Application.Current.TryFindResource("L_Cancel") as string ?? "Cancel"
                };
                Cancel.Click += new RoutedEventHandler(CancelButton_Click);

                _dialogBox.FooterContent.Add(Yes);
                _dialogBox.FooterContent.Add(No);
                _dialogBox.FooterContent.Add(Cancel);
            }



            // Several MessageBoxImage names share one value (Asterisk and Information, Exclamation
            // and Warning, Error, Stop and Hand), so each group maps to one icon; None and a null
            // icon fall through to IconType.None.
            if (icon == MessageBoxImage.Asterisk || icon == MessageBoxImage.Information)
                _dialogBox.IconType = IconType.Information;
            else if (icon == MessageBoxImage.Question)
                _dialogBox.IconType = IconType.Question;
            else if (icon == MessageBoxImage.Exclamation || icon == MessageBoxImage.Warning)
                _dialogBox.IconType = IconType.Warning;
            else if (icon == MessageBoxImage.Error || icon == MessageBoxImage.Stop || icon == MessageBoxImage.Hand)
                _dialogBox.IconType = IconType.Failure;
            else
                _dialogBox.IconType = IconType.None;

        }

        /// <summary>
        /// Each handler stores its answer before closing, so the value is in place when ShowDialog
        /// returns in the Show overload that opened the dialog.
        /// </summary>
        private static void OKButton_Click(object sender, RoutedEventArgs e)
        {
            _result = MessageBoxResult.OK;
            _dialogBox.Close();

        }
        private static void YesButton_Click(object sender, RoutedEventArgs e)
        {
            _result = MessageBoxResult.Yes;

            _dialogBox.Close();
        }

        private static void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            _result = MessageBoxResult.Cancel;

            _dialogBox.Close();
        }

        private static void NoButton_Click(object sender, RoutedEventArgs e)
        {
            _result = MessageBoxResult.No;
            _dialogBox.Close();
        }
    }
}
