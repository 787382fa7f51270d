/*
 * The icon a dialog shows beside its content; None shows none (NONE is the name one caller uses).
 */
namespace ControlLibrary.Controls.Dialog
{
    public enum IconType
    {
        None,
        Information,
        Question,
        Warning,
        Failure,
        Task,
        NONE = None
    }
}
