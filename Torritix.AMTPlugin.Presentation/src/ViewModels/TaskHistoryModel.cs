/*
 * Holds the task queue settings for editing: a history limit, whether that limit applies, and auto
 * refresh. Each is loaded from SettingsHelper on construction and notifies bindings when changed,
 * and Save writes them back.
 */
using Torritix.AMTPlugin.Utils.SettingsIO;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public class TaskHistoryModel : BaseViewModel
    {
        public TaskHistoryModel()
            :base()
        {
            this.Limit = SettingsHelper.GetTaskHistoryLimit();
            // A stored limit of 0 or less means no limit, so the flag starts off.
            this.LimitTaskQueue = this.Limit > 0;
            this.AutoRefresh = SettingsHelper.GetTaskQueueAutoRefresh();
        }
        private bool _limitTaskQueue;
        public bool LimitTaskQueue { get { return _limitTaskQueue; } 
            set 
            { _limitTaskQueue = value; 
                this.OnPropertyChanged("LimitTaskQueue"); 
            } 
        }
        private int _limit;
        public int Limit 
        { 
            get { return _limit; } 
            set { _limit = value; this.OnPropertyChanged("Limit"); }
        }
        private bool _autoRefresh;
        public bool AutoRefresh
        {
            get { return _autoRefresh; }
            set { _autoRefresh = value; this.OnPropertyChanged("AutoRefresh"); }
        }
        public void Save()
        {
            // With the limit switched off, 0 is stored, so the next load starts with
            // LimitTaskQueue false. For example, a limit of 50 left unchecked saves 0.
            SettingsHelper.SetTaskHistoryLimit(this.LimitTaskQueue ? this.Limit : 0);
            SettingsHelper.SetTaskQueueAutoRefresh(this.AutoRefresh);
        }
    }
}
