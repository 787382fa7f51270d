/*
 * Backs the BIOS password screen for a ConfigureBIOSPassword task and its selected clients. The
 * constructor fills default password lengths for a new task and works out the Mode from the task's
 * flags. It then subscribes to the task's PropertyChanged so the reboot option follows the clear
 * and set flags as the user edits them. The ClearOrSet properties turn each pair of flags into one
 * display string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using Torritix.SccmPlugin.AMTPlugin.Presentation.Common;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;
using Torritix.SccmPlugin.AMTPlugin.Presentation.ScreenOptions;
using Torritix.SccmPlugin.AMTPlugin.Utils.Matching;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class BIOSPasswordModel : SelectClientsModel
    {
        /// <summary>
        /// Backing field for RebootEnabled; the property is false while any password clear or set
        /// flag is on.
        /// </summary>
        private bool _rebootEnabled;
        private BiosPasswordMode _biosPasswordMode;

        public BIOSPasswordModel(ConfigureBIOSPassword task, List<SccmSystem> allClients)
            : base(task, allClients, task.Clients)
        {
            // A TaskID of 0 marks a task that has not been saved, so only new tasks get the 4 to
            // 32 length defaults and existing limits stay as they are.
            if (task.TaskID == 0)
            {
                task.AdminPasswordMax = 32;
                task.AdminPasswordMin = 4;
                task.SystemPasswordMax = 32;
                task.SystemPasswordMin = 4;
            }
            if (XamlCodeBehindHelper.AnyMatch(true, task.AdminPasswordClear, task.AdminPasswordSet, task.AdminPasswordLengthSet,task.SystemPasswordClear, task.SystemPasswordSet, task.SystemPasswordLengthSet))
            {
                // Clear wins over Set, and Set wins over Lengths, e.g. AdminPasswordSet with
                // SystemPasswordClear gives Clear. Only the length flags being on gives Lengths.
                Mode = task.AdminPasswordClear || task.SystemPasswordClear ? BiosPasswordMode.Clear : task.AdminPasswordSet || task.SystemPasswordSet ? BiosPasswordMode.Set : BiosPasswordMode.Lengths;
            }
            else
            {
                Mode = BiosPasswordMode.Undefined;
            }
            Task = task;
            // The reboot choice starts locked when the task already clears or sets a password. The
            // length flags play no part here.
            RebootEnabled = !XamlCodeBehindHelper.AnyMatch(true, task.AdminPasswordClear, task.SystemPasswordClear, task.AdminPasswordSet, task.SystemPasswordSet);
            // The handler keeps RebootEnabled and the task's Reboot flag in step after
            // construction. It does not recompute Mode.
            Task.PropertyChanged += task_PropertyChanged;
        }

        /// <summary>
        /// Only the four clear and set flags are handled; every other property change, including
        /// the length flags, is ignored.
        /// </summary>
        void task_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            var im = sender as ConfigureBIOSPassword;
            if(null == im)
            {
                return;
            }
            var anySet = false;
            switch(e.PropertyName)
            {
                case "AdminPasswordClear":
                case "SystemPasswordClear":
                case "AdminPasswordSet":
                case "SystemPasswordSet":
                    anySet = XamlCodeBehindHelper.AnyMatch(true, im.AdminPasswordClear, im.SystemPasswordClear, im.AdminPasswordSet, im.SystemPasswordSet);
                    if (anySet)
                    {
                        // Turning on any clear or set flag forces the task to reboot and locks the
                        // option. Clearing all four unlocks it but leaves Reboot as it was.
                        im.Reboot = true;
                        RebootEnabled = false;
                    }
                    else
                    {
                        RebootEnabled = true;
                    }
                    break;
            }
        }

        public bool RebootEnabled 
        {
            get
            {
                return _rebootEnabled;
            }
            set
            {
                _rebootEnabled = value;
                OnPropertyChanged("RebootEnabled");
            }
        }

        /// <summary>
        /// Read-only in effect: the setter discards the value, and the text comes from the task's
        /// admin flags.
        /// </summary>
        public String ClearOrSetAdminPassword
        {
            get
            {
                return ClearYesNo(Task.AdminPasswordClear, Task.AdminPasswordSet);
            }
            set
            {
            }
        }

        public String ClearOrSetSystemPassword
        {
            get
            {
                return ClearYesNo(Task.SystemPasswordClear, Task.SystemPasswordSet);
            }
            set
            {
            }
        }

        /// <summary>
        /// Clear takes priority: clear=true gives Msg_Clear whatever set is, clear=false with
        /// set=true gives Msg_YES, and both false give Msg_NO.
        /// </summary>
        private static String ClearYesNo(bool clear, bool set)
        {
            if (!clear)
            {
                if (!set)
                {
                    return Properties.Settings.Default.Msg_NO;
                }
                return Properties.Settings.Default.Msg_YES;
            }
            return Properties.Settings.Default.Msg_Clear;
        }

        public ConfigureBIOSPassword Task { get; private set; }

        /// <summary>
        /// The setter raises "Mode" so bound views refresh.
        /// </summary>
        public BiosPasswordMode Mode
        {
            get
            {
                return _biosPasswordMode;
            }
            set
            {
                _biosPasswordMode = value;
                OnPropertyChanged("Mode");
            }
        }
    }
}
