/*
 * Base class that raises PropertyChanged for one or several property names, so bound views can
 * refresh.
 */
using System;
using System.ComponentModel;

namespace Solnetro
{
  [Serializable()]
  public class ObservableObject : INotifyPropertyChanged
  {
    public event PropertyChangedEventHandler PropertyChanged;

    protected virtual void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    protected virtual void OnPropertyChanged(params string[] propertyNames)
    {
      // Each name gets its own event, in the order given. Nothing is raised when no handler is
      // attached.
      if (PropertyChanged != null)
        foreach (var propertyName in propertyNames)
          PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
