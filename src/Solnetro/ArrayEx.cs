/*
 * Extension helpers for arrays: GetStructure pins a byte array through AutoIntPtr and marshals its
 * leading bytes into a struct, and SafeConcat merges two arrays while dropping repeated elements.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Solnetro
{
    public static class ArrayEx
    {
        public static T GetStructure<T>(this Byte[] bytes) where T : struct
        {
            // Only the minimum length is checked, so any bytes beyond the struct's marshaled size
            // are ignored.
            if (Marshal.SizeOf(typeof(T)) > bytes.Length)
            {
                throw new ArgumentOutOfRangeException(
                    String.Format("GetStructure: provided data containing too few bytes for a structure of type {0}",
                    typeof(T).Name));
            }
            using (AutoIntPtr buffer = new AutoIntPtr(bytes, true))
            {
                return (T)Marshal.PtrToStructure(buffer, typeof(T));
            }
        }

        /// <summary>
        /// Verkettet 2 Arrays und entfernt Duplikate.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public static T[] SafeConcat<T>(T[] x, T[] y)
        {
            // A null side returns the other array itself, duplicates kept; x = [1,2,2] and y =
            // [2,3] give [1,2,3] in first-seen order.
            if (x == null)
            {
                return y;
            }
            if (y == null)
            {
                return x;
            }
            return x.Concat(y).Distinct().ToArray();
        }
    }
}
