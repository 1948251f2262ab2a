// Stand-in for UnityEngine.AI (Unity engine): the namespace only (src imports it, uses no type).
namespace UnityEngine.AI
{
    internal static class Anchor
    {
    }
}
