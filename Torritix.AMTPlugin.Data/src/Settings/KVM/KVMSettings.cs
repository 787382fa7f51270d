using System;
using System.ComponentModel;
using Torritix.AMTPlugin.Data.Tasks;
using Torritix.AMTPlugin.Utils.Logging;

namespace Torritix.AMTPlugin.Data.Settings.KVM
{
    /// <summary>
    /// A meta object encapsulating KVM settings
    /// </summary>
    public class KVMSettings : INotifyPropertyChanged
    {
        #region Properties
        /// <summary>
        /// the default video screen to use for KVM session.
        /// </summary>
        private VideoScreen _defaultVideoScreen;
        /// <summary>
        /// Every setter raises PropertyChanged even when the value is unchanged, so bound listeners
        /// see a notification on each assignment.
        /// </summary>
        public VideoScreen DefaultVideoScreen
        {
            get
            {
                return _defaultVideoScreen;
            }
            set
            {
                _defaultVideoScreen = value;
                OnPropertyChanged("DefaultVideoScreen");
            }
        }

        /// <summary>
        /// whether or not to require user consent before starting KVM session
        /// </summary>
        private bool _userConsent;
        public bool UserConsent
        {
            get
            {
                return _userConsent;
            }
            set
            {
                _userConsent = value;
                OnPropertyChanged("UserConsent");
            }
        }

        /// <summary>
        /// time in seconds to wait for the user to respond before canceling request. (5 - 300)
        /// </summary>
        private Int32 _userConsentTimeout;
        /// <summary>
        /// The 5 to 300 second range is not enforced here; any Int32 is stored as given.
        /// </summary>
        public Int32 UserConsentTimeout
        {
            get
            {
                return _userConsentTimeout;
            }
            set
            {
                _userConsentTimeout = value;
                OnPropertyChanged("UserConsentTimeout");
            }
        }

        /// <summary>
        /// time in seconds to wait before ending KVM session.(0, 30 - 60)
        /// </summary>
        private Int32 _sessionTimeout;
        /// <summary>
        /// As with the consent timeout, the allowed values of 0 or 30 to 60 seconds are not checked
        /// in this class.
        /// </summary>
        public Int32 SessionTimeout
        {
            get
            {
                return _sessionTimeout;
            }
            set
            {
                _sessionTimeout = value;
                OnPropertyChanged("SessionTimeout");
            }
        }
        #endregion

        #region Event Handler
        /// <summary>
        /// occurs when any of the properties change
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// call onPropertyChange for the correspond property when any of the properties change.
        /// </summary>
        /// <param name="propertyName">
        /// the name of the property that changed
        /// </param>
        public void OnPropertyChanged(string propertyName)
        {
            // The handler is read twice, so a listener removed on another thread between the check
            // and the call could leave it null.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// To string
        /// </summary>
        /// <returns>
        /// a string representation of this object
        /// </returns>
        public override string ToString()
        {
            // Fields are written by position without labels, in the order screen, consent, consent
            // timeout, session timeout; changing the order changes how log lines read.
            return Log.CLASS_BEGIN + DefaultVideoScreen + Log.STR_DELIM + UserConsent + Log.STR_DELIM + UserConsentTimeout + Log.STR_DELIM + SessionTimeout + Log.CLASS_END;
        }
    }
}
