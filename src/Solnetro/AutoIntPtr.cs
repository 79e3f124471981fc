/*
 * Wraps a GCHandle so an object can be handed over as an IntPtr inside a using block, freeing the
 * handle on Dispose. ArrayEx.GetStructure uses it pinned to get the address of a byte array's
 * data.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnetro
{
    public sealed class AutoIntPtr : IDisposable
    {
        GCHandle _gch;
        readonly bool _pinned;
        

        /// <summary>
        /// Initialisiert das IntPtr-Objekt nutzt aber besser AutoIntPtr(object, bool)
        /// </summary>
        /// <param name="obj"></param>
        [Obsolete ("Don't use this constructor anymore. Use AutoIntPtr(obj, true) instead.")]
        public AutoIntPtr(object obj) : this(obj, true)
        {}

        public AutoIntPtr(object obj, bool pinned)
        {
            _pinned = pinned;
            if (pinned)
            {
                // Pinning requires blittable content such as a byte array; GCHandle.Alloc throws
                // ArgumentException for other objects.
                _gch = GCHandle.Alloc(obj, GCHandleType.Pinned);
            }
            else
            {
                _gch = GCHandle.Alloc(obj);
            }
        }

        /// <summary>
        /// Räumt das gepinnte Objekt wieder auf 
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public static implicit operator IntPtr(AutoIntPtr ap)
        {
            if (ap._pinned)
            {
                // A pinned handle converts to the object's data address; an unpinned one converts
                // to the handle value, which GCHandle.FromIntPtr turns back into the object.
                return ap._gch.AddrOfPinnedObject();
            }
            return GCHandle.ToIntPtr(ap._gch);
        }

        void Dispose(bool disposing)
        {
            if (disposing)
            {
                _gch.Free();
            }
        }
    }
}
