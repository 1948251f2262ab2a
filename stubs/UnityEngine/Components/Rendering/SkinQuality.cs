// Stand-in for UnityEngine (Unity engine): SkinQuality.
namespace UnityEngine
{
    public enum SkinQuality
    {
        Bone2 = 2,
        Bone4 = 4
    }
}
