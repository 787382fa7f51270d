/*
 * A modal dialog window whose footer buttons are generated from a list of strings; clicking one
 * records its text in DialogResultString and closes the window. The first string added becomes the
 * default button through DefaultButton's change callback, which flips IsDefault on the matching
 * footer buttons. The ShowDialog overloads resolve a native owner handle and mark the window
 * modal, which decides how the title-bar close button ends the dialog. On load the window tries to
 * extend the glass frame over its client area.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ControlLibrary.Controls.BasicControls;
using ControlLibrary.Utils;

namespace ControlLibrary.Controls.Dialog
{
  public partial class DialogBox : Window
  {
    #region Public Properties
    public static readonly DependencyProperty TypeProperty =
      DependencyProperty.Register("Type",
      typeof(DialogTypes), typeof(DialogBox),
      new FrameworkPropertyMetadata(DialogTypes.Normal));
    public DialogTypes Type
    {
      get { return (DialogTypes) GetValue(TypeProperty); }
      set { SetValue(TypeProperty, value); }
    }

    public static readonly DependencyProperty IconTypeProperty = 
      DependencyProperty.Register("IconType",
      typeof(IconType), typeof(DialogBox), 
      new FrameworkPropertyMetadata(IconType.Warning));
    public IconType IconType
    {
      get { return (IconType) GetValue(IconTypeProperty); }
      set { SetValue(IconTypeProperty, value); }
    }
    
    public static readonly DependencyProperty MainContentProperty = 
      DependencyProperty.Register("MainContent",
      typeof(object), typeof(DialogBox));
    public object MainContent
    {
      get { return GetValue(MainContentProperty); }
      set { SetValue(MainContentProperty, value); }
    }

    /// <summary>
    /// Null default on purpose: the constructor gives each instance its own collection, whereas a
    /// reference default in metadata would be shared by every dialog.
    /// </summary>
    public static readonly DependencyProperty FooterContentProperty = 
      DependencyProperty.Register("FooterContent", 
      typeof(ObservableCollection<UIElement>), typeof(DialogBox), 
      new FrameworkPropertyMetadata(null));
    public ObservableCollection<UIElement> FooterContent
    {
      get { return (ObservableCollection<UIElement>)GetValue(FooterContentProperty); }
      set { SetValue(FooterContentProperty, value); }
    }

    public static readonly DependencyProperty EnableDoNotShowThisAgainProperty = 
      DependencyProperty.Register("EnableDoNotShowThisAgain",
      typeof(bool), typeof(DialogBox), 
      new FrameworkPropertyMetadata(true));
    public bool EnableDoNotShowThisAgain
    {
      get { return (bool)GetValue(EnableDoNotShowThisAgainProperty); }
      set { SetValue(EnableDoNotShowThisAgainProperty, value); }
    }

    public static readonly DependencyProperty ButtonsProperty = 
      DependencyProperty.Register("Buttons",
      typeof(ObservableCollection<string>), typeof(DialogBox), 
      new FrameworkPropertyMetadata(null));
    public ObservableCollection<string> Buttons
    {
      get { return (ObservableCollection<string>) GetValue(ButtonsProperty); }
      set { SetValue(ButtonsProperty, value); }
    }

    public static readonly DependencyProperty DefaultButtonProperty = 
      DependencyProperty.Register("DefaultButton",
      typeof(string), typeof(DialogBox),
      new UIPropertyMetadata(string.Empty, new PropertyChangedCallback(OnDefaultButtonChanged)));
    public string DefaultButton
    {
      get { return (string) GetValue(DefaultButtonProperty); }
      set { SetValue(DefaultButtonProperty, value); }
    }

    /// <summary>
    /// Null until a footer button is clicked; the title-bar close button leaves it unchanged.
    /// </summary>
    public static readonly DependencyProperty DialogResultStringProperty =
      DependencyProperty.Register("DialogResultString",
      typeof(string), typeof(DialogBox));
    public string DialogResultString
    {
      get { return (string) GetValue(DialogResultStringProperty); }
      set { SetValue(DialogResultStringProperty, value); }
    }
    #endregion

    #region Constructor(s)
    public DialogBox()
    {
      //Setup
      InitializeComponent();
      // Requires Application.Current.MainWindow to exist, otherwise construction throws.
      this.Icon = System.Windows.Application.Current.MainWindow.Icon;
      // FooterContent must exist before Buttons is subscribed, because the collection handler adds
      // the generated buttons to it.
      this.FooterContent = new ObservableCollection<UIElement>();
      this.Buttons = new ObservableCollection<string>();
      this.Buttons.CollectionChanged += new NotifyCollectionChangedEventHandler(Buttons_CollectionChanged);
      this.Loaded += new RoutedEventHandler(DialogBox_Loaded);

      //Window buttons
      uiCloseButton.Click += new RoutedEventHandler(uiCloseButton_Click);
    }    
    #endregion

    #region Change Event Handlers
    private static void OnDefaultButtonChanged(DependencyObject instance, DependencyPropertyChangedEventArgs args)
    {
      DialogBox box = instance as DialogBox;
      if (box != null)
      {
        // Matches by button text: the button showing the old name loses IsDefault and the one
        // showing the new name gains it, so Enter triggers that button.
        foreach (Button button in box.FooterContent)
        {
          string content = button.Content as string;
          if (!string.IsNullOrEmpty(content))
          {
            if (content == args.OldValue as string)
            {
              button.IsDefault = false;
            }
            if (content == args.NewValue as string)
            {
              button.IsDefault = true;
            }
          }
        }
      }
    }

    void Buttons_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // Removals and resets carry no new items, so only additions create footer buttons.
      if (e.NewItems == null)
      {
        return;
      }

      foreach (object item in e.NewItems)
      {
        string text = item as string;
        // Each string becomes a Torritix_Button with a 7-unit right margin; its click handler sets
        // the result.
        Torritix_Button button = new Torritix_Button() { Margin = new Thickness(0, 0, 7, 0), Content = text };
        button.Click += new RoutedEventHandler(button_Click);
        FooterContent.Add(button);

        //Do default on first index.
        if (e.NewStartingIndex == 0)
        {
          // Set after the button is in FooterContent so the change callback can find it. Example:
          // Buttons.Add("OK") on an empty list has index 0, making OK the default.
          this.DefaultButton = text;
        }
      }
    }

    /// <summary>
    /// Uses the button's content text as the result, so the caller compares DialogResultString
    /// against the strings it put in Buttons.
    /// </summary>
    void button_Click(object sender, RoutedEventArgs e)
    {
      //Set the value
      DialogResultString = ((Button)sender).Content.ToString();
      //Close
      this.Close();
    }

    void uiCloseButton_Click(object sender, RoutedEventArgs e)
    {
      // Setting DialogResult closes a window shown with ShowDialog but throws on one shown with
      // Show, so a non-modal window is closed directly.
      if (_isModal)
      {
        this.DialogResult = false;
      }
      else
      {
        if (!_isModal)
        {
          this.Close();
        }
      }
    }
    #endregion

    #region Loaded
    private void DialogBox_Loaded(object sender, RoutedEventArgs e)
    {
      //try to create a glass window
      MakeGlassWindow();
    }
    #endregion

    #region Show Dialog
    /// <summary>
    /// ShowDialog() method ensuring its modal behavior whatever OS you are running.
    /// </summary>
    new public bool? ShowDialog()
    {
      IntPtr hWndOwner = IntPtr.Zero;

      try
      {
        // The owner is taken from the process main window only when it is the application's main
        // window; any mismatch or failure leaves no owner.
        using (System.Diagnostics.Process process = System.Diagnostics.Process.GetCurrentProcess())
        {
          hWndOwner = process.MainWindowHandle;
        }

        if (hWndOwner != new WindowInteropHelper(Application.Current.MainWindow).Handle)
        {
          hWndOwner = IntPtr.Zero;
        }
      }
      catch
      {
        hWndOwner = IntPtr.Zero;
      }

      return ShowDialog(hWndOwner);
    }

    /// <summary>
    /// An owner whose handle is not yet created yields IntPtr.Zero, and the dialog is then shown
    /// without an owner.
    /// </summary>
    new public bool? ShowDialog(Window owner)
    {
      IntPtr hWndOwner = IntPtr.Zero;

      if (owner != null)
      {
        try
        {
          hWndOwner = new WindowInteropHelper(owner).Handle;
        }
        catch
        {
          hWndOwner = IntPtr.Zero;
        }
      }

      return ShowDialog(hWndOwner);
    }

    public bool? ShowDialog(IntPtr hWndOwner)
    {
      try
      {
        // Set before showing so the close button chooses DialogResult; these overloads hide
        // Window.ShowDialog with new, so a call through a Window reference skips them and leaves
        // this false.
        _isModal = true;

        if (hWndOwner != IntPtr.Zero)
        {
          // The native owner keeps the dialog above that window; any failure here is ignored and
          // the dialog still opens.
          new WindowInteropHelper(this).Owner = hWndOwner;
        }
        
      }
      catch
      {
      }

      return base.ShowDialog();
    }
    #endregion

    #region Make Glass Window
    /// <summary>
    /// Sequential layout keeps the field order the native DWM margins structure expects: left,
    /// right, top and bottom widths in pixels.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MARGINS
    {
      public int cxLeftWidth;
      public int cxRightWidth;
      public int cyTopHeight;
      public int cyBottomHeight;
    }

    [DllImport("DwmApi.dll", SetLastError = false)]
    public static extern int DwmExtendFrameIntoClientArea(IntPtr hwnd, ref MARGINS pMarInset);

    protected bool _isModal;

    private void MakeGlassWindow()
    {
      try
      {
        //try to set the window to glass
        System.IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;

        System.Windows.Interop.HwndSource mainWindowSrc = System.Windows.Interop.HwndSource.FromHwnd(hwnd);

        // A fully transparent composition background lets the extended glass frame show through
        // the window.
        System.Windows.Media.Color previousColor = mainWindowSrc.CompositionTarget.BackgroundColor;
        mainWindowSrc.CompositionTarget.BackgroundColor = System.Windows.Media.Color.FromArgb(0, 0, 0, 0);

        System.Drawing.Graphics dg = System.Drawing.Graphics.FromHwnd(hwnd);
        float DpiX = dg.DpiX;
        float DpiY = dg.DpiY;
        dg.Dispose();

        MARGINS Margins = new MARGINS();
        // Half the window width in device-independent units, scaled by DPI/96 to physical pixels;
        // e.g. ActualWidth 600 at 120 DPI gives 300 × 1.25 = 375.
        Margins.cxLeftWidth = System.Convert.ToInt32((this.ActualWidth / 2) * (DpiX / 96));
        Margins.cxRightWidth = System.Convert.ToInt32((this.ActualWidth / 2) * (DpiX / 96));
        Margins.cyTopHeight = System.Convert.ToInt32((this.ActualWidth / 2) * (DpiX / 96));
        Margins.cyBottomHeight = System.Convert.ToInt32((this.ActualWidth / 2) * (DpiX / 96));
        int hr = DwmExtendFrameIntoClientArea(mainWindowSrc.Handle, ref Margins);
        if (hr < 0)
        {
          mainWindowSrc.CompositionTarget.BackgroundColor = previousColor;
        }
      }
      catch (System.DllNotFoundException)
      {
        // Without DwmApi.dll there is no glass, and the dialog's background is
        // set to white instead.
        this.Background = System.Windows.Media.Brushes.White;
      }
    }
    #endregion
  }
}
