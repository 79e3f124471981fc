using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace Solnetro
{
  /// <summary>
  /// StreamEx calls Serialize and Deserialize through this type.
  /// </summary>
  public class Serializing
  {
    /// <summary>
    /// Marshals t into a new array of Marshal.SizeOf(T) bytes.
    /// </summary>
    public static byte[] Serialize<T>(T t) where T : struct
    {
      var bytes = new byte[Marshal.SizeOf<T>()];
      using (var ptr = new AutoIntPtr(bytes, true))
        Marshal.StructureToPtr(t, ptr, false);
      return bytes;
    }

    public static T Deserialize<T>(byte[] bytes) where T : struct
    {
      return bytes.GetStructure<T>();
    }
  }
}
