// Stand-in for UnityEngine (Unity engine): KeyCode (Unity's numbering).
namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32
    }
}
