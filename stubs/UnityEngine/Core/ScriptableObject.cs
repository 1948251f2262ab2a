// Stand-in for UnityEngine (Unity engine): ScriptableObject.

namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
    }
}
