/*
 * A list box entry that holds display text, a selection value and an attached object, and raises
 * PropertyChanged each time one of the three is set. Image turns the attached object into a status
 * icon path: the critical icon when the system is not resolved, otherwise the OK icon. The class
 * derives from Control and declares its own PropertyChanged event and raising method.
 */
using System.ComponentModel;
using System.Windows.Controls;
using Torritix.AMTPlugin.Data.Tasks;

/// <summary>
/// This class inherits the control class so that the propertychanged is invoked and the UI updated
/// </summary>
namespace Torritix.AMTPlugin.Presentation.ScreenOptions
{
    public class ListBoxOption : Control, INotifyPropertyChanged
    {
        public ListBoxOption()
        {
        }

        /// <summary>
        /// Leaves Info null, which Image cannot read, because Image casts Info to an SccmSystem.
        /// </summary>
        public ListBoxOption(string display, string selectValue) : this(display, selectValue, null) {
        }

        public ListBoxOption(string display, string selectValue, object info)
        {
            Display = display;
            SelectValue = selectValue;
            Info = info;
        }

        private string _display = null;

        public string Display
        {
            get
            {
                return _display;
            }

            set
            {
                _display = value;
                // Each setter raises the event even when the new value equals the old one.
                OnPropertyChanged("Display");
            }
        }

        private string _selectValue = null;

        public string SelectValue
        {
            get
            {
                return _selectValue;
            }

            set
            {
                _selectValue = value;
                OnPropertyChanged("SelectValue");
            }
        }

        private object _info = null;

        public object Info
        {
            get
            {
                return _info;
            }

            set
            {
                _info = value;
                OnPropertyChanged("Info");
            }
        }

        private const string AvailableIcon = "/images/status_icons/statusOK_16.png";
        
        private const string UnavailableIcon = "/images/status_icons/critical_16.png";
        
        /// <summary>
        /// Image is computed on each read and raises no notification of its own, so a later change
        /// to Info or Resolved does not reach a binding.
        /// </summary>
        public string Image 
        { 
            get 
            {
                // The cast requires Info to hold an SccmSystem.
                SccmSystem system = ((SccmSystem)this.Info);
                if (!system.Resolved)
                {
                    return UnavailableIcon;
                }
                return AvailableIcon;
            }  
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            // The event is raised only when at least one handler is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
