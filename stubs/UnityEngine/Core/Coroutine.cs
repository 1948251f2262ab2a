// Stand-in for UnityEngine (Unity engine): Coroutine — a running coroutine, driven by the engine stand-in's frame loop.
using System.Collections;

namespace UnityEngine
{
    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        // What the coroutine waits for, and the frame/time before which it does not resume.
        internal object waitingFor;
        internal int resumeFrame;
        internal double resumeTime;
        internal Coroutine waiter;
    }
}
