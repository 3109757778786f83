// Stand-in for the EasyBluetooth plug-in (namespace EasyBluetooth).
// The app imports the namespace in one file but calls nothing from it,
// so the stand-in only gives the namespace a body.
namespace EasyBluetooth
{
    internal static class NamespaceAnchor
    {
    }
}
