using System.Runtime.InteropServices;
using System.IO;
using System;
using log4net;

namespace Solnetro
{
  public static class StreamEx
  {
    private static readonly ILog _log = LogManager.GetLogger(typeof(StreamEx));

    /// <summary>
    /// Passing true makes every call a compile error.
    /// </summary>
    [Obsolete("Use Serializing.Deserialize instead.", true)]
    public static T ReadStruct<T>(this byte[] array) where T : struct
    {
      T t = default;
      try
      {
        if (array.Length >= Marshal.SizeOf<T>())
          using (var ptr = new AutoIntPtr(array, true))
            t = (T)Marshal.PtrToStructure(ptr, typeof(T));
      }
      catch (Exception ex)
      {
        _log.Debug(ex.ToString());
      }
      return t;
    }

    public static T ReadStruct<T>(this Stream stream) where T : struct
    {
      try
      {
        var size = Marshal.SizeOf<T>();
        var bytes = new byte[size];
        // Reads until all bytes are there; a stream that ends early throws and gives default(T).
        stream.ReadExactly(bytes, 0, size);

        return Serializing.Deserialize<T>(bytes);
      }
      catch (Exception ex)
      {
        // Any failure is logged at Debug level and default(T) is returned, indistinguishable from
        // a read that produced default(T).
        _log.Debug(ex.ToString());
      }

      return default;
    }

    /// <summary> calculate the remaining bytes till the end of the stream. </summary>
    public static long Remain(this Stream s)
    {
      // Needs a seekable stream, since Length and Position are read.
      return s.Length - s.Position;
    }

    /// <summary>Resets the specified stream</summary>
    /// <param name="s">The stream.</param>
    /// <returns>void</returns>
    public static void Reset(this Stream s)
    {
      s.Seek(0, SeekOrigin.Begin);
      // Seeks first and then truncates to zero length, which leaves an empty stream.
      s.SetLength(0);
    }

    /// <summary> Set the file stream position to the beginning and return the current position. </summary>
    /// <param name="s">The s.</param>
    /// <returns></returns>
    public static long Rewind(this Stream s)
    {
      // Returns the old position so the caller can seek back to it.
      var pos = s.Position;
      s.Seek(0, SeekOrigin.Begin);

      return pos;
    }

    public static void WriteStruct<T>(this Stream stream, T t) where T : struct
    {
      var arr = Serializing.Serialize(t);
      stream.Write(arr, 0, arr.Length);
    }
  }
}
