/*
 * Records itself in the static Instance on startup, shows a splash image, and gives the rest of
 * the UI helpers for restoring the main window, tracking a nested busy state and showing message
 * boxes whose text comes from resources. The busy state is a counter: each IsWorking = true adds
 * one, each false takes one away, and WorkingStateChanged fires only when the count leaves zero or
 * returns to it. Every alert overload ends in Torritix_MessageBox.Show. Each one takes its title
 * from the "localAlertDefaultTitle" resource, and the resource-key overloads also resolve the
 * message or format string by key.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Media;
using System.Windows;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Utils;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using ControlLibrary.Controls.Dialog;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation
{
    public partial class App : Application
    {
        #region Construction and Initialization

        /// <summary>
        /// Derived from ExePath on every read: the file name without its directory or extension.
        /// </summary>
        public static string ExeName
        {
            get { return Path.GetFileNameWithoutExtension(ExePath); }
        }

        public static string ExePath
        {
            get
            {
                // Each read queries the current process's main module, and the using block
                // disposes the Process afterwards. Removing ".vshost" makes a path such as
                // "Tool.vshost.exe" read as "Tool.exe".
                using(Process proc = Process.GetCurrentProcess())
                {
                    return proc.MainModule.FileName.Replace(".vshost", string.Empty);
                }
                
            }
        }

        public static string ExeDirectory
        {
            get { return Path.GetDirectoryName(ExePath); }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Instance is assigned before the splash is created, so the alert helpers and any code
            // going through App.Instance can already reach this object if the splash fails.
            Instance = this;
            try
            {
                // A failure to create or show the splash is turned into a Stop alert instead of
                // aborting startup; Show(true) lets WPF close the splash on its own once loading
                // finishes.
                SplashScreen splash = new SplashScreen(@".\images\Splash.png");
                splash.Show(true);
            }
            catch (Exception ex)
            {
                ShowWindowAlert(ex);
            }
        }

        /// <summary>
        /// Restoring and showing happen only when the main window is of the MainWindow class;
        /// giving focus applies to any main window that exists.
        /// </summary>
        public void Activate()
        {
            MainWindow mainWindow = MainWindow as MainWindow;
            if (mainWindow != null)
            {
                // If the main window is minimized, restore it to the normal state.
                if (mainWindow.WindowState == WindowState.Minimized)
                {
                    mainWindow.WindowState = WindowState.Normal;
                }

                // Make sure the main window is visible.
                mainWindow.Show();
            }

            // Bring focus to the application (and main window).
            if (MainWindow != null)
                MainWindow.Activate();            
        }

        #endregion

        #region Working State Management

        /// <summary>
        /// Example: true, true leaves the count at 2 and raises one event with true; false brings
        /// it to 1 with no event; a second false brings it to 0 and raises false. A false at 0
        /// clamps the count back to 0 and raises false again. Events always carry a null sender.
        /// </summary>
        public bool IsWorking
        {
            get { return _working; }
            set
            {
                if (value)
                {
                    if (_workingCount <= 0)
                    {
                        _workingCount = 0;
                        _working = value;
                        if (WorkingStateChanged != null)
                            WorkingStateChanged(null, new EventArgs<bool> { Data = value });
                    }

                    _workingCount++;
                }
                else
                {
                    _workingCount--;

                    if (_workingCount <= 0)
                    {
                        _workingCount = 0;
                        _working = value;
                        if (WorkingStateChanged != null)
                            WorkingStateChanged(null, new EventArgs<bool> { Data = value });
                    }
                }
            }
        }
              
        #endregion

        #region Window Alerting

        /// <summary>
        /// Shared by the other overloads; if the title resource is missing, TryFindResource yields
        /// null and the box is shown with a null title.
        /// </summary>
        MessageBoxResult ShowWindowAlertText(string message, MessageBoxButton buttons, MessageBoxImage icon)
        {
            string title = TryFindResource("localAlertDefaultTitle") as string;
            MessageBoxResult result = Torritix_MessageBox.Show(message, title, buttons, icon);
            return result;
        }

        public MessageBoxResult ShowWindowAlert(string message, MessageBoxButton buttons)
        {
            string title = TryFindResource("localAlertDefaultTitle") as string;
            MessageBoxResult result = Torritix_MessageBox.Show(message, title, buttons, MessageBoxImage.Warning);
            return result;
        }

        /// <summary>
        /// A message key that does not resolve to a string throws ArgumentException, unlike a
        /// missing title, which is tolerated.
        /// </summary>
        public MessageBoxResult ShowWindowAlert(string messageResourceKey, MessageBoxButton buttons, MessageBoxImage icon)
        {
            string message = TryFindResource(messageResourceKey) as string;
            if (message == null)
            {
                throw new ArgumentException(string.Format("Message resource {0} not found", messageResourceKey));
            }
            return ShowWindowAlertText(message, buttons, icon);
        }

        public MessageBoxResult ShowWindowAlert(string messageResourceKey)
        {
            return ShowWindowAlert(messageResourceKey, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        /// <summary>
        /// The format resource receives ex.Message as {0} and ex.Source as {1}.
        /// </summary>
        public void ShowWindowAlert(Exception ex)
        {
            string message = TryFindResource("localExceptionMessageFormat") as string;

            ShowWindowAlertText(string.Format(message, ex.Message, ex.Source), MessageBoxButton.OK, MessageBoxImage.Stop);
        }

        /// <summary>
        /// The resolved format must use no more placeholders than there are values, otherwise
        /// string.Format throws FormatException.
        /// </summary>
        public MessageBoxResult ShowWindowAlertFormat(string messageFormatResourceKey, MessageBoxButton buttons, MessageBoxImage icon, params object[] values)
        {
            string messageFormat = TryFindResource(messageFormatResourceKey) as string;
            if (messageFormat == null)
            {
                throw new ArgumentException(string.Format("Message resource {0} not found", messageFormatResourceKey));
            }

            return ShowWindowAlertText(string.Format(messageFormat, values), buttons, icon);
        }

        public MessageBoxResult ShowWindowAlertFormat(string messageFormatResourceKey, params object[] values)
        {
            return ShowWindowAlertFormat(messageFormatResourceKey, MessageBoxButton.OK, MessageBoxImage.Warning, values);
        }

        #endregion

        #region Local Members

        /// <summary>
        /// Backing state for IsWorking; _workingCount is the number of outstanding busy requests.
        /// </summary>
        bool _working = false;
        int _workingCount = 0;

        #endregion

        #region Global Members

        /// <summary>
        /// A public delegate field rather than an event, so callers can also assign or invoke it
        /// directly; subscribers receive the new state in Data.
        /// </summary>
        public EventHandler<EventArgs<bool>> WorkingStateChanged;

        public static App Instance;
        
        #endregion

    }
}
