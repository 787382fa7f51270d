/*
 * Which parts of a dialog show: Normal has the header and the footer, NoFooter only the header,
 * NoHeaderOrFooter neither (the theme's DialogBase template and DialogBox.xaml hide them).
 */
namespace ControlLibrary.Controls.Dialog
{
    public enum DialogTypes
    {
        Normal,
        NoFooter,
        NoHeaderOrFooter
    }
}
