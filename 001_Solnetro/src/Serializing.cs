using System.Xml.Serialization;

namespace Solnetro
{
  /// <summary>
  /// StreamEx calls Serialize and Deserialize through this type.
  /// </summary>
  public class Serializing
  {
  }
}
