// Stand-in for Sirenix.OdinInspector (Odin Inspector): SerializedMonoBehaviour — a MonoBehaviour whose dictionaries and other fields
// Unity cannot serialise are kept by Odin (here the engine stand-in copies them on Instantiate anyway).
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract partial class SerializedMonoBehaviour : MonoBehaviour
    {
    }
}
