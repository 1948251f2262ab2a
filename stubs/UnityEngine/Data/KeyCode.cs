// Stand-in for UnityEngine (Unity engine): KeyCode (Unity's numbering).
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Space = 32,
        N = 110
    }
}
