// Stand-in for Sirenix.OdinInspector (Odin Inspector): SerializedMonoBehaviour.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract partial class SerializedMonoBehaviour : MonoBehaviour
    {
    }
}
