// Stand-in for UnityEngine.Assertions and UnityEngine.U2D: only so the scripts' usings resolve.
namespace UnityEngine.Assertions
{
    internal static class AssertionsNamespace { }
}

namespace UnityEngine.U2D
{
    internal static class U2DNamespace { }
}
