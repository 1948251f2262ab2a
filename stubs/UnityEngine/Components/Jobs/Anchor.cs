// Stand-in for UnityEngine.Jobs (Unity engine): the namespace only. `src/` imports it but uses none of its types
// (transform jobs), so nothing public is declared.
namespace UnityEngine.Jobs
{
    internal static class Anchor
    {
    }
}
