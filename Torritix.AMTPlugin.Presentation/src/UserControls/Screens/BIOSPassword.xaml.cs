using DPR = Torritix.AMTPlugin.Presentation.Properties.Resources;
using Torritix.AMTPlugin.Business.Repository;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.UserControls.Common;
using Torritix.AMTPlugin.Presentation.ViewModels;
using Torritix.AMTPlugin.Utils;
using Torritix.AMTPlugin.Utils.Logging;
using Microsoft.Windows.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torritix.AMTPlugin.Presentation.ExtensionMethods;
using Torritix.AMTPlugin.Business;

namespace Torritix.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for BIOSPassword.xaml
    /// </summary>
    public partial class BIOSPassword : UserControl, IValidatePage
    {
        #region Private Members

        MainWindow win;

        #endregion
        
        #region Public Properties

        public static readonly RoutedCommand ModeChangedCommand = new RoutedCommand();

        #endregion

        #region Constructor

        public BIOSPassword()
        {
            InitializeComponent();

            win = Application.Current.MainWindow as MainWindow;
            CommandBindings.Add(new System.Windows.Input.CommandBinding(ModeChangedCommand, ModeChangeExecuted));

            Loaded += new System.Windows.RoutedEventHandler(BIOSPassword_Loaded);
        }
        
        #endregion

        #region Radio Button Event Handlers

        // Called when user switches radio buttons.  Used to deselect
        // any options inappropriate for the selected mode; this prevents an option being checked
        // which a hidden control cannot indicate is checked.
        void ModeChangeExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            BIOSPasswordModel model = GetViewModel();
            switch(e.Parameter.ToString())
            {
                case "Clear":
                    DeselectSet(model);
                    DeselectLength(model);
                    break;
                case "Set":
                    DeselectClear(model);
                    DeselectLength(model);
                    break;
                case "Length":
                    DeselectClear(model);
                    DeselectSet(model);
                    break;
            }
        }
        private static void DeselectClear(BIOSPasswordModel model)
        {
            model.Task.AdminPasswordClear = false;
            model.Task.SystemPasswordClear = false;
        }
        private static void DeselectLength(BIOSPasswordModel model)
        {
            model.Task.AdminPasswordLengthSet = false;
            model.Task.SystemPasswordLengthSet = false;
        }
        private static void DeselectSet(BIOSPasswordModel model)
        {
            model.Task.AdminPasswordSet = false;
            model.Task.SystemPasswordSet = false;
        }
        
        #endregion

        #region Specialized Event Handlers

        // Needed when clearing the password.  
        // Checking the admin pw clear box automatically sets the sys clear box.
        void cbClearPasswordChecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (null == cb) { return; }

            if (cb.Name.Equals("cbClearAdmin"))
            {
                // Check and disable the sys-clear checkbox.
                cbClearSystem.IsChecked = true;
                cbClearSystem.IsEnabled = false;
            }
            else // The user clicked "Clear System Password"
            {
                // Defensive - if admin-clear is checked should be wholly disabled.
                // if here, admin clear is either NOT checked or completely disabled, and the user is checking 
                // sys-clear:  Make sure that the option to set sys pw is deselected.
                cbSystemPWSet.IsChecked = false;
            }
        }

        // If the admin checkbox is turned back off, re-enable the system checkbox
        void cbClearAdminUnchecked(object sender, RoutedEventArgs e)
        {
            // The system clear box is also unchecked here, because it was checked automatically
            // rather than by the user.
            cbClearSystem.IsEnabled = true;
            cbClearSystem.IsChecked = false;
        }

        #endregion
        
        #region Private Methods

        BIOSPasswordModel GetViewModel()
        {
            return win.ViewModel as BIOSPasswordModel;
        }

        void BIOSPassword_Loaded(object sender, RoutedEventArgs e)
        {
            BIOSPasswordModel model = win.ViewModel as BIOSPasswordModel;
            if (null == model)
            {
                Log.write(LogLevel.ERROR, "GUI-BPL1: Invalid model");
                return;
            }

            // Create binding for view model
            DataContext = model;
        }

        #endregion
        
        #region IValidatePage Members

        /// <summary>
        /// Passwords are copied from the PasswordBoxes into the task only after every check passes.
        /// They are read here because a PasswordBox password is not bound.
        /// </summary>
        public bool Validate()
        {
            bool bRetVal = false;
            BIOSPasswordModel model = GetViewModel();

            if (ValidateModel(model))
            {
                if (true == model.Task.AdminPasswordSet)
                {
                    model.Task.AdminPassword = pbAdmin.Password;
                }
                if (true == model.Task.SystemPasswordSet)
                {
                    model.Task.SystemPassword = pbSystem.Password;
                }
                bRetVal = true;
            }
            return bRetVal;
        }

        /// <summary>
        /// Each check runs only while isValid is still true, so the user sees at most one message
        /// box. Checks run in this order: admin match, system match, admin min/max, admin length,
        /// system min/max, system length, then at least one option.
        /// </summary>
        bool ValidateModel(BIOSPasswordModel model)
        {
            bool isValid = true;

            // If admin password is set, check that the password and confirmation match
            if (model.Task.AdminPasswordSet && !MatchPasswords(pbAdmin, pbAdminConfirm,
                Properties.Settings.Default.Err_NoAdminPwd, Properties.Settings.Default.Err_AdminPwdsNoMatch))
            {
                isValid = false;
            }
            if (isValid && model.Task.SystemPasswordSet && !MatchPasswords(pbSystem, pbSystemConfirm,
                Properties.Settings.Default.Err_NoSysPwd, Properties.Settings.Default.Err_SysPwdsNoMatch))
            {
                isValid = false;
            }

            // Validate minPasswordLength configured with the system is less than or equal to the maximum
            if (isValid && model.Task.AdminPasswordLengthSet && model.Task.AdminPasswordMax < model.Task.AdminPasswordMin)
            {
                win.ShowMessageBox(Properties.Settings.Default.Err_MinAdminLTMax, true, udAdminMin);
                isValid = false;
            }

            // Check that the admin password length is between the min and max
            if (isValid && model.Task.AdminPasswordSet && model.Task.AdminPasswordLengthSet && 
                !PasswordBetween(pbAdmin, model.Task.AdminPasswordMin, model.Task.AdminPasswordMax, 
                Properties.Settings.Default.Err_PWLength))
            {
                isValid = false;
            }
            // Check that the admin password length is between 4 and  32
            if (isValid && model.Task.AdminPasswordSet && 
                !PasswordBetween(pbAdmin, 4, 32, Properties.Settings.Default.Err_PwAbsoluteMinMax))
            {
                isValid = false;
            }

            // Validate minPasswordLength configured with the system is less than or equal to the maximum
            if (isValid && model.Task.SystemPasswordLengthSet && model.Task.SystemPasswordMax < model.Task.SystemPasswordMin)
            {
                win.ShowMessageBox(Properties.Settings.Default.Err_MinSystemLTMax, true, udSystemMin);
                isValid = false;
            }

            // Check that the system password length is between the min and max
            if (isValid && model.Task.SystemPasswordSet && model.Task.SystemPasswordLengthSet && !PasswordBetween(pbSystem, model.Task.SystemPasswordMin, model.Task.SystemPasswordMax, Properties.Settings.Default.Err_PWLength))
            {
                isValid = false;
            }
            // Check that the system password length is between 4 and  32
            if (isValid && model.Task.SystemPasswordSet && !PasswordBetween(pbSystem, 4, 32, Properties.Settings.Default.Err_PwAbsoluteMinMax))
            {
                isValid = false;
            }

            // Check that the user has selected at least one option
            if (isValid && true == XamlCodeBehindHelper.AllMatch<bool>(false, 
                model.Task.AdminPasswordSet, model.Task.SystemPasswordSet, model.Task.AdminPasswordLengthSet, model.Task.SystemPasswordLengthSet, 
                model.Task.AdminPasswordClear, model.Task.SystemPasswordClear))
            {
                win.ShowMessageBox(Properties.Settings.Default.Err_PleaseMakeSel, true, cbAdminPWSet);
                isValid = false;
            }

            return isValid;
        }

        // Checks that a password is between min and max characters.  If not, displays a message box with the 
        // appropriate message and selects the offending password for correction.
        bool PasswordBetween(System.Windows.Controls.PasswordBox pb, int min, int max, string errMsg)
        {
            // Both bounds are passed as min and max, so whether they are inclusive depends on the
            // Between extension.
            if (!pb.Password.Length.Between(min, max))
            {
                win.ShowMessageBox(errMsg, true, pb);
                return false;
            }
            return true;
        }

        // Checks that two passwords are set and match.
        bool MatchPasswords(System.Windows.Controls.PasswordBox ps1, System.Windows.Controls.PasswordBox ps2, string none, string noMatch)
        {
            bool bRetVal = true;
            // If the first password is not set, warn the user.
            if (String.IsNullOrEmpty(ps1.Password))
            {
                win.ShowMessageBox(none, true, ps1);
                bRetVal = false;
            }
            // Check that the passwords match
            else if (ps1.Password != ps2.Password)
            {
                win.ShowMessageBox(noMatch, true, ps1);
                bRetVal = false;
            }
            return bRetVal;
        }

        #endregion

    }
}
