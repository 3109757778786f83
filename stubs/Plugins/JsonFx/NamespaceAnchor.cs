// Stand-in for the JsonFx serializer (namespace JsonFx.Json).
// The app imports the namespace in one file but calls nothing from it,
// so the stand-in only gives the namespace a body.
namespace JsonFx.Json
{
    internal static class NamespaceAnchor
    {
    }
}
