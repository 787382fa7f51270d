/*
 * Turns a WPF window into a glass window whose close, minimise, maximise and help commands are
 * handled by command bindings registered in the constructor. Once the native handle exists, a
 * window-procedure hook is attached. Once layout has run, the DWM frame is extended into the
 * client area behind a transparent composition background. Each state change switches between a
 * square, white, non-resizable maximised look and a resizable, see-through normal look. Help is
 * passed on to the HelpClicked event for callers to handle.
 */
using ControlLibrary.Commands;
using ControlLibrary.Utils;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace ControlLibrary.Controls
{
  /// <summary>
  ///   This class inherits from the Window class, and adds a handler for the HelpCommand. This means that
  ///   if the help button is pressed and the associated command fires it is handled by this class (this handler is in code 
  ///   behind by design). Implements the following commands: WindowsCommands. Close, WindowsCommands. Minimize,
  ///   WindowsCommands. Maximize, WindowsCommands. Help.
  /// </summary>
  public class Torritix_Window : System.Windows.Window
  {
    /// <summary>
    /// Native DWM call that returns an HRESULT, zero on success; where DwmApi.dll is absent the
    /// call throws DllNotFoundException, which MakeGlassWindow catches.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("DwmApi.dll")]
    public static extern int DwmExtendFrameIntoClientArea(IntPtr hwnd, ref MARGINS pMarInset);

    /// <summary>
    ///   Custom event triggered when the user clicks the Help button (question mark). When the event is fired
    ///   the help button is in its active, highlighted state. Subscribe to this event to write your own
    ///   custom help command handler.
    /// </summary>
    public event EventHandler HelpClicked;

    public Torritix_Window()
    {
      // Glass is applied on Loaded rather than here because its margins are computed from
      // ActualWidth, which has a value only after layout has run.
      Loaded += new RoutedEventHandler(MainWindow_Loaded);

      CommandBindings.Add(new CommandBinding(WindowCommands.CloseCommand, Close_Executed, Close_CanExecute));
      CommandBindings.Add(new CommandBinding(WindowCommands.MinimizeCommand, Min_Executed, Min_CanExecute));
      CommandBindings.Add(new CommandBinding(WindowCommands.MaximizeCommand, Max_Executed, Max_CanExecute));
      CommandBindings.Add(new CommandBinding(WindowCommands.HelpCommand, Help_Executed, Help_CanExecute));
      // SourceInitialized is the first point at which the window's HWND exists, so the hook cannot
      // be added in the constructor.
      SourceInitialized += new EventHandler(SourceIsInitialized);
    }

    private void SourceIsInitialized(object sender, EventArgs e)
    {
      IntPtr handle = (new WindowInteropHelper(this)).Handle;
      HwndSource.FromHwnd(handle).AddHook(new HwndSourceHook(ControlLibrary.Utils.WinMaximizingNativeCode.WindowProc));
    }

    protected override void OnStateChanged(EventArgs e)
    {
      // Both branches cast Content to FrameworkElement, so the window's Content must be a
      // FrameworkElement; null or any other content makes this throw.
      if (WindowState == System.Windows.WindowState.Maximized)
      {
        // Make the window completely square (no borders, rounded corners, etc) when maximized
        // so that it looks good across every screen resolution.

        this.ResizeMode = System.Windows.ResizeMode.NoResize;
        this.Background = new SolidColorBrush(Colors.White);
        ((FrameworkElement)this.Content).Margin = new Thickness(4);
      }
      else
      {
        this.ResizeMode = System.Windows.ResizeMode.CanResize;
        // A null background lets the glass show through again once the window is no longer
        // maximised.
        this.Background = null;
        ((FrameworkElement)this.Content).Margin = new Thickness(0);
      }
      base.OnStateChanged(e);
    }

    /// <summary>
    ///   When the window is loaded, make the window into glass.
    /// </summary>
    private void MainWindow_Loaded(object sender, RoutedEventArgs e)
    {
      MakeGlassWindow();
    }
    /// <summary>
    /// DragMove throws unless the left mouse button is down, so call this from a mouse-down
    /// handler; a maximised window is first restored and moved to the top of the screen so that a
    /// normal-sized window is dragged.
    /// </summary>
    public void DragIt()
    {
      if (WindowState == System.Windows.WindowState.Maximized)
      {
        WindowState = System.Windows.WindowState.Normal;
        Top = 0;
      }
      DragMove();
    }

    private void Close_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      Close();
      e.Handled = true;
    }

    private void Close_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    private void Min_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      WindowState = System.Windows.WindowState.Minimized;
      e.Handled = true;
    }

    private void Min_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    private void Max_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // Acts as a toggle: Maximized goes back to Normal, while Normal or Minimized becomes
      // Maximized, and OnStateChanged then adjusts the look.
      if (WindowState == System.Windows.WindowState.Maximized)
      {
        WindowState = System.Windows.WindowState.Normal;
      }
      else
      {
        WindowState = System.Windows.WindowState.Maximized;
      }
      e.Handled = true;
    }

    private void Max_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    /// <summary>
    ///   Don't know exactly why, but you need to use this lame method to call delegates of eventhandlers from outside this
    ///   class.
    /// </summary>
    private void Help_Executed(object sender, ExecutedRoutedEventArgs e)
    {
      // e.Handled is set only when a subscriber has run, so with no HelpClicked subscriber the
      // command stays unhandled.
      if (HelpClicked != null)
      {
        HelpClicked(sender, new EventArgs());
        e.Handled = true;
      }
    }

    private void Help_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
      e.CanExecute = true;
    }

    /// <summary>
    ///   Make the window into glass (as in Vista glass).
    /// </summary>
    private void MakeGlassWindow()
    {
      try
      {
        IntPtr handle = (new WindowInteropHelper(this)).Handle;
        HwndSource hs = HwndSource.FromHwnd(handle);

        // A fully transparent composition background is needed for the extended DWM frame to be
        // seen behind the WPF content.
        hs.CompositionTarget.BackgroundColor = System.Windows.Media.Color.FromArgb(0, 0, 0, 0);

        Graphics graph = Graphics.FromHwnd(handle);

        float DpiX = graph.DpiX;
        float DpiY = graph.DpiY;
        graph.Dispose();

        MARGINS marg;

        // Margins are in device pixels, so WPF units of 1/96 inch are scaled by DPI; for example,
        // an 800-wide window at 120 DPI gives 800 / 2 * 1.25 = 500 per side.
        marg.cxLeftWidth = Convert.ToInt32(ActualWidth / 2 * (DpiX / 96f));
        marg.cxRightWidth = Convert.ToInt32(ActualWidth / 2 * (DpiX / 96f));
        marg.cyTopHeight = Convert.ToInt32(ActualWidth / 2 * (DpiX / 96f));
        marg.cyBottomHeight = Convert.ToInt32(ActualWidth / 2 * (DpiX / 96f));

        int success = DwmExtendFrameIntoClientArea(hs.Handle, ref marg);
        if (success != 0)
        {
          hs.CompositionTarget.BackgroundColor = System.Windows.Media.Colors.White;
        }
      }
      catch (System.DllNotFoundException)
      {
        // Without DwmApi.dll there is no glass, so this window gets an opaque
        // white background instead.
        this.Background = System.Windows.Media.Brushes.White;
      }
    }

    #region Nested type: MARGINS
    /// <summary>
    /// Sequential layout keeps the four ints in the native MARGINS order (left, right, top,
    /// bottom), which the DWM call reads by reference.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MARGINS
    {
      public int cxLeftWidth;
      public int cxRightWidth;
      public int cyTopHeight;
      public int cyBottomHeight;
    }
    #endregion
  }
}
