// Stand-in for the PUN 2 namespaces Photon.Pun and Photon.Realtime (src names them in `using` lines only).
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
