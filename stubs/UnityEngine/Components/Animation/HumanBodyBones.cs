// Stand-in for UnityEngine (Unity engine): HumanBodyBones (Unity's numbering).
namespace UnityEngine
{
    public enum HumanBodyBones
    {
        Hips = 0,
        RightUpperLeg = 2,
        Spine = 7,
        Head = 10,
        RightHand = 18
    }
}
