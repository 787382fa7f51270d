/*
 * A named, checkable item for filter lists that raises PropertyChanged for FilterName and
 * IsChecked so bound views update.
 */
using System.ComponentModel;

namespace ControlLibrary.Utils
{
  public class Filter : INotifyPropertyChanged
  {
    #region Private Member Variabes
    private string _filterName = string.Empty;
    private bool _isChecked;
    #endregion

    #region Properties
    public string FilterName
    {
      get
      {
        return _filterName;
      }

      set
      {
        // Assigning the current value raises no event, which avoids redundant notifications and
        // binding loops.
        if (_filterName != value)
        {
          _filterName = value;
          OnPropertyChanged("FilterName");
        }
      }
    }

    public bool IsChecked
    {
      get
      {
        return _isChecked;
      }

      set
      {
        if (_isChecked != value)
        {
          _isChecked = value;
          OnPropertyChanged("IsChecked");
        }
      }
    }
    #endregion

    #region INotifyPropertyChanged Members
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Virtual so subclasses can react to or reroute notifications; with no subscribers nothing is
    /// raised.
    /// </summary>
    protected virtual void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
          PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }
    #endregion
  }
}
