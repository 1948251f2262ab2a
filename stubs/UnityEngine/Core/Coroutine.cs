// Stand-in for UnityEngine (Unity engine): Coroutine.
using System.Collections;

namespace UnityEngine
{
    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal object waitingFor;
        internal int resumeFrame;
        internal double resumeTime;
    }
}
