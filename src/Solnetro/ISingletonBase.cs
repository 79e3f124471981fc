/*
 * Declares a contract whose implementers expose one parameterless Initialize method.
 */
namespace Solnetro;

public interface ISingletonBase
{
    void Initialize();
}
