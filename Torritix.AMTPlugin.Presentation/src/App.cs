using System;
using System.Windows;
using System.Diagnostics;
using System.IO;

using Torritix.AMTPlugin.Presentation.Common;

namespace Torritix.AMTPlugin.Presentation
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        #region Session values and working state

        /// <summary>
        /// Gets the application executable name.
        /// </summary>
        public static string ExeName
        {
            get { return Path.GetFileNameWithoutExtension(ExePath); }
        }

        /// <summary>
        /// Gets the application executable path.
        /// </summary>
        public static string ExePath
        {
            get
            {
                using (Process p = Process.GetCurrentProcess())
                {
                    return p.MainModule.FileName.Replace(".vshost", string.Empty);
                }
            }
        }

        /// <summary>
        /// Gets the application executable directory
        /// </summary>
        public static string ExeDirectory
        {
            get
            {
                return Path.GetDirectoryName(ExePath);
            }
        }

        /// <summary>
        /// Backing field to indicate whether the application is working or not.
        /// </summary>
        private bool _working;

        /// <summary>
        /// Backing field to keep track of the number of callers that have indicated that the
        /// application is working.  Guarantees that multiple calls to set it to true only causes
        /// it to be set once and that the callers do not reset it to false until the last caller
        /// has called it.
        /// </summary>
        private int _workingCount;

        /// <summary>
        /// Event that is fired when the IsWorking state changes.
        /// </summary>
        public EventHandler<EventArgs<bool>> WorkingStateChanged;
        #endregion

        /// <summary>
        /// Application startup handler.
        /// </summary>
        /// <param name="e">The startup event arguments</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            
            Instance = this;

            try
            {
                SplashScreen splash = new SplashScreen(".\\images\\Splash.png");
                splash.Show(true);
            }
            catch (Exception ex)
            {
                ShowWindowAlert(ex);
            }
        }

        /// <summary>
        /// Public static field to get the 'Singleton' object.
        /// </summary>
        public static App Instance;

        /// <summary>
        /// Activates the main window, restoring it if it is minimized.
        /// </summary>
        public void Activate()
        {
            MainWindow mw = MainWindow as MainWindow;

            // if MainWindow is hidden, show it
            if (mw != null)
            {
                if (mw.WindowState == WindowState.Minimized)
                    mw.WindowState = WindowState.Normal;
                mw.Show();
            }

            if (MainWindow != null)
                MainWindow.Activate();

        }
        /// <summary>
        /// Gets or sets the working state.  If it is set to false, it decrements the working count. 
        /// If it set to true, it increments the working count and sets the working state if necessary.
        /// </summary>
        public bool IsWorking
        {
            get
            {
                return _working;
            }
            set
            {
                if (value)
                {
                    if (_workingCount <= 0)
                    {
                        _workingCount = 0;
                        _working = value;
                        if (WorkingStateChanged != null)
                        {
                            WorkingStateChanged(null, new EventArgs<bool> { Data = value });
                        }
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
                        {
                            WorkingStateChanged(null, new EventArgs<bool> { Data = value });
                        }
                    }
                }
            }
        }
        
        #region Alerts and Errors -- UI

        /// <summary>
        /// Shows the specified window alert.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        private MessageBoxResult ShowWindowAlertText(string message, MessageBoxButton buttons, MessageBoxImage icon)
        {
            string title = TryFindResource("localAlertDefaultTitle") as string;
            MessageBoxResult retval = ControlLibrary.Controls.Dialog.Torritix_MessageBox.Show(message, title, buttons, icon);

            return retval;
        }

        /// <summary>
        /// Shows the specified window alert.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="buttons">The buttons (MessageBoxButton.)</param>
        public MessageBoxResult ShowWindowAlert(string message, MessageBoxButton buttons)
        {
            string title = TryFindResource("localAlertDefaultTitle") as string;
            MessageBoxResult retval = ControlLibrary.Controls.Dialog.Torritix_MessageBox.Show(message, title, buttons, MessageBoxImage.Exclamation);

            return retval;
        }

        /// <summary>
        /// Shows the specified window alert.
        /// </summary>
        /// <param name="messageResourceKey">The message resource key.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        public MessageBoxResult ShowWindowAlert(string messageResourceKey, MessageBoxButton buttons, MessageBoxImage icon)
        {
            string message = TryFindResource(messageResourceKey) as string;

            if (message == null)
            {
                throw new ArgumentException(string.Format("Message resource {0} not found", messageResourceKey));
            }

            return ShowWindowAlertText(message, buttons, icon);
        }

        /// <summary>
        /// Shows the specified window alert.
        /// </summary>
        /// <param name="messageResourceKey">The message resource key.</param>
        public MessageBoxResult ShowWindowAlert(string messageResourceKey)
        {
            return ShowWindowAlert(messageResourceKey, MessageBoxButton.OK, MessageBoxImage.Exclamation);
        }

        /// <summary>
        /// Shows the specified window alert.
        /// </summary>
        /// <param name="ex">The ex.</param>
        public void ShowWindowAlert(Exception ex)
        {
            string format = TryFindResource("localExceptionMessageFormat") as string;
            ShowWindowAlertText(string.Format(format, ex.Message, ex.Source), MessageBoxButton.OK, MessageBoxImage.Hand);
        }

        /// <summary>
        /// Shows the specified window alert.
        /// </summary>
        /// <param name="messageFormatResourceKey">The message resource key.</param>
        /// <param name="buttons">The buttons.</param>
        /// <param name="icon">The icon.</param>
        /// <param name="values">The values.</param>
        public MessageBoxResult ShowWindowAlertFormat(string messageFormatResourceKey, MessageBoxButton buttons, MessageBoxImage icon, params object[] values)
        {
            string messageFormat = TryFindResource(messageFormatResourceKey) as string;

            if (messageFormat == null)
            {
                throw new ArgumentException(string.Format("Message resource {0} not found", messageFormatResourceKey));
            }

            return ShowWindowAlertText(string.Format(messageFormat, values), buttons, icon);
        }

        /// <summary>
        /// Shows the window alert.
        /// </summary>
        /// <param name="messageFormatResourceKey">The message resource key.</param>
        /// <param name="values">The values.</param>
        public MessageBoxResult ShowWindowAlertFormat(string messageFormatResourceKey, params object[] values)
        {
            return ShowWindowAlertFormat(messageFormatResourceKey, MessageBoxButton.OK, MessageBoxImage.Exclamation, values);
        }

        #endregion
    }

}
