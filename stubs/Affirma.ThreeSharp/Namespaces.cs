// Stand-in for Affirma.ThreeSharp: 020's AmazonS3Storage imports these namespaces and uses no type
// from them. A namespace exists in an assembly only through a type, so each holds an empty
// internal marker class.
namespace Affirma.ThreeSharp.Query
{
    internal static class NamespaceMarker
    {
    }
}

namespace Affirma.ThreeSharp.Model
{
    internal static class NamespaceMarker
    {
    }
}
