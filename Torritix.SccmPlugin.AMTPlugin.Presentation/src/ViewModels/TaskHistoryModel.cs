/*
 * Holds the task history preferences for binding. The constructor loads them from SettingsHelper,
 * each setter raises a change notification, and Save writes them back.
 */
using Torritix.SccmPlugin.AMTPlugin.Utils.SettingsIO;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    public class TaskHistoryModel : BaseViewModel
    {
        private bool _limitTaskQueue;
        private int _limit;
        private bool _autoRefresh;

        public TaskHistoryModel()
        {
            this.Limit = SettingsHelper.GetTaskHistoryLimit();
            // The limit option starts on only when the stored limit is positive, so a stored 0
            // reads as no limit.
            this.LimitTaskQueue = this.Limit > 0;
            this.AutoRefresh = SettingsHelper.GetTaskQueueAutoRefresh();
        }


        public bool LimitTaskQueue
        {
            get
            {
                return _limitTaskQueue;
            }
            set
            {
                _limitTaskQueue = value;
                this.OnPropertyChanged("LimitTaskQueue");
            }
        }

        public int Limit
        {
            get
            {
                return _limit;
            }
            set
            {
                _limit = value;
                this.OnPropertyChanged("Limit");
            }
        }

        public bool AutoRefresh
        {
            get
            {
                return _autoRefresh;
            }
            set
            {
                _autoRefresh = value;
                this.OnPropertyChanged("AutoRefresh");
            }
        }

        public void Save()
        {
            // When the limit option is off, 0 is stored in place of Limit. For example,
            // LimitTaskQueue false with Limit 50 saves 0, so the next load sees the option off.
            SettingsHelper.SetTaskHistoryLimit(this.LimitTaskQueue ? this.Limit : 0);
            SettingsHelper.SetTaskQueueAutoRefresh(this.AutoRefresh);
        }
    }
}
