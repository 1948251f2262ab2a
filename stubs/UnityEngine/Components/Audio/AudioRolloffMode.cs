// Stand-in for UnityEngine (Unity engine): AudioRolloffMode.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic = 0
    }
}
