/*
 * Routes an object's PropertyChanged events to per-property callbacks that receive the sender
 * already cast to TSource.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ControlLibrary.MVVM
{
  public class PropertyChangedHandler<TSource> : PropertyChangedDebugBase where TSource : INotifyPropertyChanged
  {
    private Dictionary<string, Action<TSource>> _handlers;
    private INotifyPropertyChanged _object;

    public PropertyChangedHandler(INotifyPropertyChanged obj)
    {
        _object = obj;
        _handlers = new Dictionary<string, Action<TSource>>();
        _object.PropertyChanged += new PropertyChangedEventHandler(OnPropertyChanged);
    }

    public void RegisterHandler(string propertyName, Action<TSource> handler)
    {
        // The indexer replaces any handler already registered for the name, so each property has
        // at most one callback.
        _handlers[propertyName] = handler;
    }

    /// <summary>
    /// Invokes the registered handler in a type safe way
    /// when its property changes.
    /// </summary>
    private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName != null && _handlers.ContainsKey(e.PropertyName))
        {
            // Only exact name matches run; the sender must be a TSource or the cast throws.
            _handlers[e.PropertyName].Invoke((TSource)sender);
        }
    }
  }
}
