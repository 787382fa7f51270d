/*
 * A ListBox subclass that attaches a handler to its own SelectionChanged event in the constructor;
 * every other behaviour comes from ListBox.
 */
using System.Windows;
using System.Windows.Controls;
namespace ControlLibrary.Controls
{
  public class Torritix_BreadcrumbBar : System.Windows.Controls.ListBox
  {

    public Torritix_BreadcrumbBar ()
    {
      SelectionChanged += new SelectionChangedEventHandler(Torritix_BreadcrumbBar_SelectionChanged);
    }

    void Torritix_BreadcrumbBar_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
    }
  }
}
