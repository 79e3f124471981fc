/*
 * Holds key bytes pinned in memory and overwrites them with zeros through RtlZeroMemory when
 * disposed; the implicit conversion lets CipherFile pass it where a byte array is expected.
 */
using System;
using System.Runtime.InteropServices;

namespace Solnetro
{
    public class Secret : Disposable
    {
        private GCHandle? _gch;
        private readonly byte[] _key;

        public byte[] Key
        {
            get { return _key; }
        }

        public Secret(byte[] key)
        {
            // The caller's array is stored without a copy, so disposing zeroes that same array.
            _key = key ?? throw new ArgumentNullException(nameof(key));
            _gch = GCHandle.Alloc(key, GCHandleType.Pinned);
        }

        protected sealed override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Setting _gch to null afterwards makes any later Dispose(true) skip the zeroing
                // and the Free.
                if (_gch != null)
                {
                    NativeMethods.ZeroMemory(_gch.Value.AddrOfPinnedObject(), _key.Length);
                    _gch.Value.Free();
                    _gch = null;
                }
            }
        }
        public static implicit operator byte[](Secret s)
        {
            return s.Key;
        }

        class NativeMethods
        {
            [DllImport("kernel32.dll", EntryPoint = "RtlZeroMemory", SetLastError = false)]
            public static extern bool ZeroMemory(IntPtr dest, int length);
        }
    }


}
