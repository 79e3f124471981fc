/*
 * Reverses the byte order of 16-, 32- and 64-bit integers, signed and unsigned, by reversing the
 * array from BitConverter.GetBytes and reading it back.
 */
using System;
using System.Linq;
using System.Text;

namespace Solnetro
{
    public static class EndianConverter
    {
        /// <summary>
        /// Dient zum Konvertieren von BigEndian nach LittleEndian und Vice Versa.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>

        public static UInt64 ChangeEndianes(UInt64 value)
        {
            // GetBytes and ToUInt64 use the same host byte order, so the result is a pure reversal
            // on any machine, and applying it twice returns the input.
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            return BitConverter.ToUInt64(bytes, 0);
        }

        public static Int64 ChangeEndianes(Int64 value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            return BitConverter.ToInt64(bytes, 0);
        }

        public static UInt32 ChangeEndianes(UInt32 value)
        {
            // For example 0x11223344 becomes 0x44332211.
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            return BitConverter.ToUInt32(bytes, 0);
        }

        public static Int32 ChangeEndianes(Int32 value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }

        public static UInt16 ChangeEndianes(UInt16 value)
        {
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            return BitConverter.ToUInt16(bytes, 0);
        }

        public static Int16 ChangeEndianes(Int16 value)
        {
            // Signed results can change sign: 128 is 0x0080, reversed to 0x8000, which reads back
            // as -32768.
            byte[] bytes = BitConverter.GetBytes(value);
            Array.Reverse(bytes);
            return BitConverter.ToInt16(bytes, 0);
        }
    }
}
