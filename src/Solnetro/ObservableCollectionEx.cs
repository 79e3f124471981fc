/*
 * Extension helpers that fill, search and walk an ObservableCollection, and build a new one from
 * any sequence.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Solnetro
{
  public static class ObservableCollectionEx
  {
    public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> source)
    {
      // Items are added one at a time, so the collection raises one change notification for each
      // item.
      foreach (var item in source)
        collection.Add(item);
    }

    public static T Find<T>(this ObservableCollection<T> collection, Func<T, bool> predicate)
    {
      foreach (var item in collection)
        if (predicate != null && predicate.Invoke(item))
          return item;
      return default;
    }

    public static IEnumerable<T> FindAll<T>(this ObservableCollection<T> collection, Predicate<T> predicate)
    {
      var result = new List<T>();
      // Matches are gathered into a separate list, so the returned sequence does not follow later
      // changes to the collection.
      collection.ForEach(e =>
                         {
                           if (predicate?.Invoke(e) ?? false)
                             result.Add(e);
                         });
      return result;
    }

    public static void ForEach<T>(this ObservableCollection<T> collection, Action<T> action)
    {
      // A null action makes the walk do nothing.
      foreach (var item in collection)
        action?.Invoke(item);
    }

    public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> obj)
    {
      var collection = new ObservableCollection<T>();
      foreach (var item in obj)
        collection.Add(item);
      return collection;
    }
  }
}
