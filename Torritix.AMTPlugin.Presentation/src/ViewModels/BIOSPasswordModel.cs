/*
 * Holds the BIOS password task for the client-selection screens and derives a display Mode from
 * the task's clear, set and length flags at construction. It keeps reboot forced on while any
 * password clear or set is requested. Because it listens to the task's PropertyChanged, flag
 * changes after construction update RebootEnabled but not Mode. The two ClearOrSet properties turn
 * each password's flags into localized Clear, Yes or No text.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Presentation.Common;
using Torritix.AMTPlugin.Presentation.Properties;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class BIOSPasswordModel : SelectClientsModel
    {
        private bool _rebootEnabled;
        private BiosPasswordMode _biosPasswordMode;

        public BIOSPasswordModel(ConfigureBIOSPassword task, List<SccmSystem> allClients)
            : base(task, allClients, task.Clients)
        {
            // Only a task with TaskID 0 gets these default length limits of 4 to 32; other tasks
            // keep their own.
            if (0 == task.TaskID)
            {
                task.AdminPasswordMax = 32;
                task.AdminPasswordMin = 4;
                task.SystemPasswordMax = 32;
                task.SystemPasswordMin = 4;
            }

            if (
                XamlCodeBehindHelper.AnyMatch(true,
                                              new[]
                                                  {
                                                      task.AdminPasswordClear, task.AdminPasswordSet,
                                                      task.AdminPasswordLengthSet,
                                                      task.SystemPasswordClear, task.SystemPasswordSet,
                                                      task.SystemPasswordLengthSet
                                                  }))
            {
                // Clear wins over set: if either password is cleared the mode is Clear, even when
                // the other is set; otherwise any set flag gives Set, and only length changes
                // give Length.
                Mode = (task.AdminPasswordClear || task.SystemPasswordClear
                            ? BiosPasswordMode.Clear
                            : (task.AdminPasswordSet || task.SystemPasswordSet ? BiosPasswordMode.Set : BiosPasswordMode.Length));
            }
            else
            {
                // None of the six flags is true, so no mode is preselected.
                Mode = BiosPasswordMode.Undefined;
            }

            Task = task;
            // Subscribed after Mode and Task are set; RebootEnabled keeps its default of false
            // until one of the handled flags changes.
            task.PropertyChanged += task_PropertyChanged;
        }

        private void task_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var task = sender as ConfigureBIOSPassword;
            if (null == task) return;

            var showReboot = false;
            switch (e.PropertyName)
            {
                case "AdminPasswordClear":
                case "SystemPasswordClear":
                case "AdminPasswordSet":
                case "SystemPasswordSet":
                    // Any true clear or set flag forces Reboot on and locks the checkbox. When all
                    // four are false the checkbox is enabled again, but Reboot keeps its value.
                    // Length changes are not handled here.
                    showReboot = XamlCodeBehindHelper.AnyMatch(true, new[]
                        {
                            task.AdminPasswordClear, task.SystemPasswordClear, task.AdminPasswordSet, task.SystemPasswordSet
                        });
                    if (showReboot)
                    {
                        task.Reboot = true;
                        RebootEnabled = false;
                    }
                    else RebootEnabled = true;
                    break;
            }
        }

        public bool RebootEnabled
        {
            get { return _rebootEnabled; } 
            set { _rebootEnabled = value; OnPropertyChanged("RebootEnabled"); }
        }

        public string ClearOrSetAdminPassword
        {
            get { return ClearYesNo(Task.AdminPasswordClear, Task.AdminPasswordSet); }
            // The empty setter lets two-way bindings write without effect; the text always comes
            // from the task's flags.
            set { }
        }

        public string ClearOrSetSystemPassword
        {
            get { return ClearYesNo(Task.SystemPasswordClear, Task.SystemPasswordSet); }
            set { }
        }

        private static string ClearYesNo(bool clear, bool set)
        {
            // Clear takes precedence: clear true gives Msg_Clear whatever set is, clear false with
            // set true gives Msg_YES, and both false give Msg_NO.
            return !clear ? (!set ? Settings.Default.Msg_NO : Settings.Default.Msg_YES) : Settings.Default.Msg_Clear;
        }

        public ConfigureBIOSPassword Task { get; private set; }

        public BiosPasswordMode Mode
        {
            get { return _biosPasswordMode; }
            set
            {
                _biosPasswordMode = value;
                OnPropertyChanged("Mode");
            }
        }
    }
}
