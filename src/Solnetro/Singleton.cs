/*
 * Lazily creates a single instance of T for each closed generic type and initializes it before it
 * is first handed out.
 */
using System;

namespace Solnetro
{
  public class Singleton<T> where T : ISingletonBase
  {
    #region Fields

    private static T _instance;

    #endregion

    #region Properties

    protected static T Instance
    {
      get
      {
        if (_instance == null)
        {
          // This call needs a public parameterless constructor on T.
          _instance = (T)Activator.CreateInstance(typeof(T));
          _instance.Initialize();
        }

        return _instance;
      }
    }

    #endregion

    #region Methods

    protected static bool CheckInstance()
    {
      return _instance != null;
    }

    protected virtual void Dispose(bool disposing)
    {
      // Clearing the field makes the next Instance access create and initialize a fresh object.
      _instance = default;
    }

    #endregion
  }
}
