/*
 * Gives view models a PropertyChanged event, raised through OnPropertyChanged, and creates for
 * each instance a PropertyChangedHandler bound to that instance for derived classes to use.
 */
using System.Linq;
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;

namespace ControlLibrary.MVVM
{
  /// <summary>
  /// Base class that all your ViewModel classes must inherit from. This gives you access to the suite of ViewModel helpers.
  /// </summary>
  public class ViewModelBase : PropertyChangedDebugBase, INotifyPropertyChanged
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public ViewModelBase() : base()
    {
      // The handler is built here with this, so derived constructors, which run after this one,
      // can already use it.
      ViewModelPropertyChangeHandler = new PropertyChangedHandler<ViewModelBase>(this); 
    }

    /// <summary>
    /// Property changed notification event. Invoked when the PropertyChanged property is changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Invokes the PropertyChanged event to notify any subcribers, that a specific property has been updated.
    /// </summary>
    /// <param name="propertyName">
    /// The name of the property that has changed.
    /// This string needs to be the same as the property which has changed.
    /// </param>
    protected virtual void OnPropertyChanged(string propertyName)
    {
      // Get a handle on the PropertyChanged event
      PropertyChangedEventHandler handler = this.PropertyChanged;

      // If something is subscribed to PropertyChanged then let them know it has been changed.
      if (handler != null)
      {
        var e = new PropertyChangedEventArgs(propertyName);
        // Invoking the local copy rather than the event field means that if another thread removes
        // the last subscriber after the null check, this call cannot throw a
        // NullReferenceException.
        handler(this, e);
      }
    }

    /// <summary>
    /// The PropertyChangeHandler provides a easy way to register various property value change handling functions.
    /// </summary>
    protected PropertyChangedHandler<ViewModelBase> ViewModelPropertyChangeHandler;

  }
}
