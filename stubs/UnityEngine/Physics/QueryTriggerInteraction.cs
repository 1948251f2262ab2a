// Stand-in for UnityEngine (Unity engine): QueryTriggerInteraction, whether queries hit trigger colliders.
namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }
}
