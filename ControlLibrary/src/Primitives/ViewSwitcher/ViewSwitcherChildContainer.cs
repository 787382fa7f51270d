#region Using Statements

using System.ComponentModel;
using System.Windows.Controls;

#endregion

namespace ControlLibrary.Primitives.ViewSwitcher
{
    /// <summary>
    /// Grid-based container that holds the child views of the view switcher.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ViewSwitcherChildContainer : Grid
    {

    }
}
