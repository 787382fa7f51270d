using System.ComponentModel;

namespace Torritix.SccmPlugin.AMTPlugin.Presentation.ViewModels
{
    /// <summary>
    /// Provides a base class for view model or model types to provide intrinsic declarative data-binding
    /// change notifications to a view layer.
    /// </summary>
    public abstract class NotifyPropChanged : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged members

        /// <summary>
        /// Ocurrs when a notifying property has its value changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Used by derived view models to fire a property changed/changing notification given
        /// a property name.
        /// </summary>
        /// <param name="propertyName">Name of property in derived class, exactly the same, including character case</param>
        public void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
