/*
 * Holds settings made of a default video screen, a user-consent flag and two integer timeouts.
 * Each setter stores the value and then calls OnPropertyChanged with the property's name, so a
 * bound UI sees every change. ToString lists the four values in declaration order without labels.
 */
using System;
using System.ComponentModel;
using Torritix.SccmPlugin.AMTPlugin.Utils.Logging;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Data.Settings.KVM
{
    public class KVMSettings : INotifyPropertyChanged
    {
        private VideoScreen _defaultVideoScreen;
        private bool _userConsent;
        private int _userConsentTimeout;
        private int _sessionTimeout;

        public VideoScreen DefaultVideoScreen
        {
            get { return _defaultVideoScreen; }
            // The event fires on every assignment, even when the new value equals the old one.
            set { _defaultVideoScreen = value; OnPropertyChanged("DefaultVideoScreen"); }
        }

        public Boolean UserConsent
        {
            get { return _userConsent; }
            set { _userConsent = value; OnPropertyChanged("UserConsent"); }
        }

        public int UserConsentTimeout
        {
            get { return _userConsentTimeout; }
            set { _userConsentTimeout = value; OnPropertyChanged("UserConsentTimeout"); }
        }

        public int SessionTimeout
        {
            get { return _sessionTimeout; }
            set { _sessionTimeout = value; OnPropertyChanged("SessionTimeout"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event field is null, and invoking it would throw, hence the
            // check.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public override string ToString()
        {
            return Log.CLASS_BEGIN +
                this.DefaultVideoScreen + Log.STR_DELIM +
                this.UserConsent + Log.STR_DELIM +
                this.UserConsentTimeout + Log.STR_DELIM +
                this.SessionTimeout +
                Log.CLASS_END;
        }
    }
}
