// Stand-in for UnityEngine.AI (Unity engine): the namespace only. `src/` imports it but uses none of its types
// (navigation meshes and agents), so nothing public is declared.
namespace UnityEngine.AI
{
    internal static class Anchor
    {
    }
}
