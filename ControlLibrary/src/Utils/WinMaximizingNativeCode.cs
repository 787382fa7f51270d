/*
 * Window-procedure hook that Torritix_Window adds once its handle exists. On WM_GETMINMAXINFO it
 * sets the maximised position and size to the work area of the monitor holding the window, so a
 * maximised window leaves the taskbar visible; every other message is left to Windows.
 */
using System;
using System.Runtime.InteropServices;

namespace ControlLibrary.Utils
{
  public static class WinMaximizingNativeCode
  {
    private const int WM_GETMINMAXINFO = 0x0024;
    private const int MONITOR_DEFAULTTONEAREST = 0x00000002;

    public static IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
      if (msg == WM_GETMINMAXINFO)
      {
        // Windows fills the structure with its defaults before sending it, so only the maximised
        // position and size are replaced.
        MINMAXINFO mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));
        IntPtr monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);
        MONITORINFO info = new MONITORINFO();
        info.cbSize = Marshal.SizeOf(typeof(MONITORINFO));
        if (monitor != IntPtr.Zero && GetMonitorInfo(monitor, ref info))
        {
          // The position is relative to the monitor's own origin.
          mmi.ptMaxPosition.x = info.rcWork.left - info.rcMonitor.left;
          mmi.ptMaxPosition.y = info.rcWork.top - info.rcMonitor.top;
          mmi.ptMaxSize.x = info.rcWork.right - info.rcWork.left;
          mmi.ptMaxSize.y = info.rcWork.bottom - info.rcWork.top;
          Marshal.StructureToPtr(mmi, lParam, true);
          handled = true;
        }
      }
      return IntPtr.Zero;
    }

    [DllImport("user32.dll")]
    private static extern IntPtr MonitorFromWindow(IntPtr hwnd, int flags);

    [DllImport("user32.dll")]
    private static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);

    [StructLayout(LayoutKind.Sequential)]
    private struct POINT
    {
      public int x;
      public int y;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct RECT
    {
      public int left;
      public int top;
      public int right;
      public int bottom;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct MINMAXINFO
    {
      public POINT ptReserved;
      public POINT ptMaxSize;
      public POINT ptMaxPosition;
      public POINT ptMinTrackSize;
      public POINT ptMaxTrackSize;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct MONITORINFO
    {
      public int cbSize;
      public RECT rcMonitor;
      public RECT rcWork;
      public int dwFlags;
    }
  }
}
