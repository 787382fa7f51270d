/*
 * Declares four shared routed commands for window actions; they do nothing until a CommandBinding
 * along the route handles them.
 */
using System.Windows.Input;

namespace ControlLibrary.Commands
{
  public static class WindowCommands
  {
    public static readonly RoutedCommand CloseCommand = new RoutedCommand();
    public static readonly RoutedCommand MinimizeCommand = new RoutedCommand();
    public static readonly RoutedCommand MaximizeCommand = new RoutedCommand();
    public static readonly RoutedCommand HelpCommand = new RoutedCommand();
  }
}
