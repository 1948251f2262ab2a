// Stand-in for the PUN 2 namespaces Photon.Pun and Photon.Realtime: src names them in `using` lines only
// (WeaponViewPart.cs, User.cs); these internal markers make the namespaces exist and add nothing callable.
namespace Photon.Pun
{
    internal static class NamespaceMarker
    {
    }
}

namespace Photon.Realtime
{
    internal static class NamespaceMarker
    {
    }
}
