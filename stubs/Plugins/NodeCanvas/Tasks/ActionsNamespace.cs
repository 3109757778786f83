// Stand-in for the visual-scripting plug-in's namespace of ready-made action tasks. The app imports
// the namespace but uses none of its tasks; a namespace exists only while it holds a type, so this
// one holds a single internal marker.
namespace NodeCanvas.Tasks.Actions
{
    internal static class NamespaceMarker
    {
    }
}
