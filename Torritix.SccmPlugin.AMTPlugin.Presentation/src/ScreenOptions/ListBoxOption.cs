/*
 * One selectable list entry holding display text, a selection key and an optional payload in Info.
 * Every setter raises PropertyChanged with the property's name so bindings refresh. The read-only
 * Image property picks a status icon from the payload: a resolved SccmSystem gets the available
 * icon, and every other case gets the unavailable one.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Torritix.SccmPlugin.AMTPlugin.Data.Tasks;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ScreenOptions
{
    public class ListBoxOption : Control, INotifyPropertyChanged
    {
        /// <summary>
        /// Image paths returned by Image: the first for a resolved system, the second for every
        /// other case.
        /// </summary>
        private const string AvailableIcon = "/images/status_icons/statusOK_16.png";
        private const string UnavailableIcon = "/images/status_icons/critical_16.png";

        private string _display;
        private string _selectValue;
        private object _info;

        public ListBoxOption()
        {
        }

        public ListBoxOption(string display, string selectValue)
            : this(display, selectValue, null)
        {
        }

        /// <summary>
        /// The two-argument constructor chains here with a null Info. The parameterless one leaves
        /// all three fields null and raises nothing.
        /// </summary>
        public ListBoxOption(string display, string selectValue, object info)
        {
            Display = display;
            SelectValue = selectValue;
            Info = info;
        }

        public string Display
        {
            get { return _display; }
            set
            {
                _display = value;
                OnPropertyChanged("Display");
            }
        }

        public string SelectValue
        {
            get { return _selectValue; }
            set
            {
                _selectValue = value;
                OnPropertyChanged("SelectValue");
            }
        }

        public object Info
        {
            get { return _info; }
            set
            {
                _info = value;
                OnPropertyChanged("Info");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so outside code can raise a notification for any name, such as the computed
        /// Image, which has no setter of its own.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string Image
        {
            get
            {
                // A null Info, a payload of another type and an unresolved system all fall through
                // to UnavailableIcon.
                SccmSystem system = Info as SccmSystem;
                if (system == null || !system.Resolved)
                {
                    return UnavailableIcon;
                }
                return AvailableIcon;
            }
        }
    }
}
