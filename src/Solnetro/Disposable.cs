using System;

namespace Solnetro
{
    /// <summary>
    /// Basisklasse für IDisposable-Implementationen.
    /// </summary>
    public abstract class Disposable : System.IDisposable
    {
        bool _disposed;

        /// <summary>
        /// Führt alle Arbeiten durch, die bei Freigabe der Ressouce notwendig sind.
        /// </summary>
        /// <param name="disposing">True, wenn wegen Aufruf von <see cref="Disposable.Dispose()"/></param>
        protected abstract void Dispose(bool disposing);

        /// <summary>
        /// The finalizer passes false. Implementations may then touch only unmanaged state.
        /// </summary>
        ~Disposable()
        {
            Dispose(false);
        }
        /// <summary>
        /// Sorgt für sauberes Dispose auf Referenzen
        /// </summary>
        public static void Dispose<T>(ref T obj) where T : System.IDisposable
        {
            // Exceptions from Dispose are swallowed. The caller's variable is always set to
            // default afterwards, passed by ref.
            if (obj != null)
            {
                try
                {
                    obj.Dispose();
                }
                catch
                {
                }
                finally
                {
                    obj = default(T);
                }
            }
        }

        /// <summary>
        /// <see cref="IDisposable"/>
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) runs at most once. Later calls do nothing.
            if (!_disposed)
            {
                Dispose(true);
            }
            _disposed = true;
            GC.SuppressFinalize(this);
        }
    }
}
