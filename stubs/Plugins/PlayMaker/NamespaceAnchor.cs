// Stand-in for the PlayMaker plug-in (namespace HutongGames.PlayMaker).
// The app imports the namespace in one file but calls nothing from it,
// so the stand-in only gives the namespace a body.
namespace HutongGames.PlayMaker
{
    internal static class NamespaceAnchor
    {
    }
}
