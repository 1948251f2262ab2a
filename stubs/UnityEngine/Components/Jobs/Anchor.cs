// Stand-in for UnityEngine.Jobs (Unity engine): the namespace only (src imports it, uses no type).
namespace UnityEngine.Jobs
{
    internal static class Anchor
    {
    }
}
