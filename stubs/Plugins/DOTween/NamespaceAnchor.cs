// Stand-in for the DOTween tweening plug-in (namespace DG.Tweening).
// The app imports the namespace in five files but calls nothing from it,
// so the stand-in only gives the namespace a body.
namespace DG.Tweening
{
    internal static class NamespaceAnchor
    {
    }
}
