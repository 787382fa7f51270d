/*
 * Abstract INotifyPropertyChanged base. Subclasses call OnPropertyChanged with the property name
 * after changing a field, and nothing is raised when there are no subscribers.
 */
using System.ComponentModel;

namespace Torritix.AMTPlugin.Presentation.ViewModels
{
    public abstract class NotifyPropChanged : INotifyPropertyChanged
    {
        protected NotifyPropChanged()
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
