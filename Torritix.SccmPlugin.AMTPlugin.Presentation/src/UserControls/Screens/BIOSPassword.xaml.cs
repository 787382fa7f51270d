/*
 * Code-behind for a BIOS password screen that edits admin and system password options on the
 * BIOSPasswordModel held by the main window. The clear, set and length modes are kept apart by
 * ModeChangedCommand, which turns off the other two modes' flags on the model's task. Validate
 * runs ValidateModel, which stops at the first rule that fails and shows one message. Only after
 * that does Validate copy the typed passwords from the password boxes into the task. Two checkbox
 * handlers tie the system clear box to the admin clear box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Torritix.SccmPlugin.AMTPlugin.Business.Types;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ExtensionMethods;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Properties;
using Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Common;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels;
using Microsoft.Windows.Controls;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.UserControls.Screens
{
    /// <summary>
    /// Interaction logic for BIOSPassword.xaml
    /// </summary>
    public partial class BIOSPassword : UserControl, IValidatePage
    {
        /// <summary>
        /// The handler reads this command's parameter as "Clear", "Set" or "Length"; the binding is
        /// added in the constructor.
        /// </summary>
        public static readonly RoutedCommand ModeChangedCommand = new RoutedCommand();

        private MainWindow win;

        public BIOSPassword()
        {
            InitializeComponent();
            win = (MainWindow)Application.Current.MainWindow;

            CommandBindings.Add(new CommandBinding(ModeChangedCommand, ModeChangeExecuted));
            Loaded += new RoutedEventHandler(BIOSPassword_Loaded);
        }

        private void ModeChangeExecuted(object sender, ExecutedRoutedEventArgs e)
        {
            BIOSPasswordModel model = GetViewModel();
            // Each mode turns off the admin and system flags of the other two, so choosing "Set"
            // leaves both Clear flags and both LengthSet flags false. Any other parameter changes
            // nothing.
            switch (e.Parameter.ToString())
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

        /// <summary>
        /// Each Deselect helper clears the admin and the system flag together; no mode is ever left
        /// half-selected.
        /// </summary>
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

        private BIOSPasswordModel GetViewModel()
        {
            return win.ViewModel as BIOSPasswordModel;
        }

        private void BIOSPassword_Loaded(object sender, RoutedEventArgs e)
        {
            // Same lookup as GetViewModel; a model of another type leaves DataContext unset and
            // logs an error.
            BIOSPasswordModel model = win.ViewModel as BIOSPasswordModel;
            if (model == null)
            {
                Utils.Logging.Log.write(Utils.LogLevel.error, "Invalid model in BIOSPassword_Loaded");
                return;
            }
            DataContext = model;
        }

        public bool Validate()
        {
            bool isValid = false;
            BIOSPasswordModel model = GetViewModel();
            // The typed passwords are copied only after every rule passes, and only for the sides
            // whose Set flag is on; a failed check leaves the task unchanged.
            if (ValidateModel(model) == false) return isValid;

            if (model.Task.AdminPasswordSet)
            {
                model.Task.AdminPassword = pbAdmin.Password;
            }
            if (model.Task.SystemPasswordSet)
            {
                model.Task.SystemPassword = pbSystem.Password;
            }

            isValid = true;
            return isValid;
        }

        private bool ValidateModel(BIOSPasswordModel model)
        {
            // The rules run in a fixed order, and each later one is guarded by isValid, so only
            // the first failure shows a message. The order is: admin pair, system pair, admin
            // min/max order, admin chosen range, admin 4 to 32 range, the same three checks for
            // system, then the check that something was chosen.
            bool isValid = true;

            //check if fields filled for admin pass
            if (model.Task.AdminPasswordSet)
            {
                if (MatchPasswords(pbAdmin, pbAdminConfirm, Settings.Default.Err_NoAdminPwd, Settings.Default.Err_AdminPwdsNoMatch) == false)
                    isValid = false;
            }

            //check if fields filled in for system pass
            if (isValid && model.Task.SystemPasswordSet)
            {
                if (MatchPasswords(pbSystem, pbSystemConfirm, Settings.Default.Err_NoSysPwd, Settings.Default.Err_SysPwdsNoMatch) == false)
                    isValid = false;
            }

            // Example: an admin min of 8 and max of 6 fails here with Err_MinAdminLTMax, before
            // any password length is tested.
            if (isValid && model.Task.AdminPasswordLengthSet && model.Task.AdminPasswordMax < model.Task.AdminPasswordMin)
            {
                win.ShowMessageBox(Settings.Default.Err_MinAdminLTMax, true, udAdminMin);
                isValid = false;
            }

            //make sure selected passwords meet minimum requirements
            if (isValid && model.Task.AdminPasswordSet && model.Task.AdminPasswordLengthSet)
            {
                if (PasswordBetween(pbAdmin, model.Task.AdminPasswordMin, model.Task.AdminPasswordMax, Settings.Default.Err_PWLength) == false)
                    isValid = false;
            }

            // Every admin password being set must also pass Between with 4 and 32, whether or not
            // a length rule is chosen.
            if (isValid && model.Task.AdminPasswordSet)
            {
                if (PasswordBetween(pbAdmin, 4, 32, Settings.Default.Err_PwAbsoluteMinMax) == false)
                    isValid = false;
            }

            if (isValid && model.Task.SystemPasswordLengthSet && model.Task.SystemPasswordMax < model.Task.SystemPasswordMin)
            {
                win.ShowMessageBox(Settings.Default.Err_MinSystemLTMax, true, udSystemMin);
                isValid = false;
            }

            if (isValid && model.Task.SystemPasswordSet && model.Task.SystemPasswordLengthSet)
            {
                if (PasswordBetween(pbSystem, model.Task.SystemPasswordMin, model.Task.SystemPasswordMax, Settings.Default.Err_PWLength) == false)
                    isValid = false;
            }

            if (isValid && model.Task.SystemPasswordSet)
            {
                if (PasswordBetween(pbSystem, 4, 32, Settings.Default.Err_PwAbsoluteMinMax) == false)
                    isValid = false;
            }

            if (isValid)
            {
                // AllMatch(false, ...) is true only when all six flags are off, meaning nothing
                // was chosen on the screen.
                if (Presentation.Common.XamlCodeBehindHelper.AllMatch(false, model.Task.AdminPasswordSet, model.Task.SystemPasswordSet,
                            model.Task.AdminPasswordLengthSet, model.Task.SystemPasswordLengthSet,
                            model.Task.AdminPasswordClear, model.Task.SystemPasswordClear))
                {
                    win.ShowMessageBox(Settings.Default.Err_PleaseMakeSel, true, cbAdminPWSet);
                    isValid = false;
                }
            }

            return isValid;
        }

        private bool PasswordBetween(PasswordBox pb, int min, int max, string errMsg)
        {
            bool isValid = true;
            // On failure the message is shown with the offending box passed along, and the method
            // returns false.
            if (pb.Password.Length.Between(min, max) == false)
            {
                win.ShowMessageBox(errMsg, true, pb);
                isValid = false;
            }
            return isValid;
        }

        private bool MatchPasswords(PasswordBox ps1, PasswordBox ps2, string none, string noMatch)
        {
            bool isValid = true;
            // Only the first box is tested for emptiness; a filled first box that differs from its
            // confirmation gives the noMatch message.
            if (String.IsNullOrEmpty(ps1.Password) == true)
            {
                win.ShowMessageBox(none, true, ps1);
                isValid = false;
            }
            else if (ps1.Password != ps2.Password)
            {
                win.ShowMessageBox(noMatch, true, ps1);
                isValid = false;
            }
            return isValid;
        }

        private void cbClearPasswordChecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = sender as CheckBox;
            if (cb == null) return;
            // Checking cbClearAdmin forces cbClearSystem on and disables it. A check from any
            // other box sending this event unchecks cbSystemPWSet instead.
            if (cb.Name.Equals("cbClearAdmin"))
            {
                cbClearSystem.IsChecked = true;
                cbClearSystem.IsEnabled = false;
            }
            else
                cbSystemPWSet.IsChecked = false;
        }

        private void cbClearAdminUnchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking admin clear enables the system clear box again and also unchecks it,
            // undoing the state forced above.
            cbClearSystem.IsEnabled = true;
            cbClearSystem.IsChecked = false;
        }
    }
}
