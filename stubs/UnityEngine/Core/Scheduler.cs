// Stand-in for UnityEngine (Unity engine): the coroutine and Invoke scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Scheduler
    {
        internal enum Phase
        {
            Frame,
            Fixed,
            EndOfFrame
        }

        private sealed class PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal double due;
            internal int frame;
        }

        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

        internal static void Clear()
        {
            coroutines.Clear();
            invokes.Clear();
        }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine on " + owner.name + ", which is not active.");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        private static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.done) return;
            if (!more)
            {
                c.done = true;
                coroutines.Remove(c);
                return;
            }
            object yielded = c.routine.Current;
            c.waitingFor = yielded;
            c.resumeFrame = Time.frameCount + 1;
            switch (yielded)
            {
                case WaitForSeconds wait:
                    c.resumeTime = Time.timeValue + wait.seconds;
                    return;
                case YieldInstruction _:
                    return;
                // Any other yielded value, an IEnumerator included, only makes the coroutine
                // resume next frame here; Unity instead runs a yielded IEnumerator as a nested
                // coroutine and resumes this one once it ends.
                default:
                    c.waitingFor = null;
                    return;
            }
        }

        private static bool IsDue(Coroutine c, Phase phase)
        {
            switch (c.waitingFor)
            {
                case null:
                    return phase == Phase.Frame && Time.frameCount >= c.resumeFrame;
                case WaitForSeconds _:
                    return phase == Phase.Frame && Time.frameCount >= c.resumeFrame && Time.timeValue >= c.resumeTime;
                case WaitForFixedUpdate _:
                    return phase == Phase.Fixed;
                case WaitForEndOfFrame _:
                    return phase == Phase.EndOfFrame;
                default:
                    // Any YieldInstruction subclass other than these three never comes due here,
                    // so its coroutine stays paused until stopped; Unity resumes, for example,
                    // after a yielded AsyncOperation completes.
                    return false;
            }
        }

        internal static void RunCoroutines(Phase phase)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.done && IsDue(c, phase)) Advance(c);
            }
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (ReferenceEquals(c.owner, owner) && match(c))
                {
                    c.done = true;
                    coroutines.Remove(c);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time)
        {
            invokes.Add(new PendingInvoke { owner = owner, methodName = methodName, due = Time.timeValue + time, frame = Time.frameCount });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string methodName)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (methodName == null || i.methodName == methodName));
        }

        internal static void RunInvokes()
        {
            List<PendingInvoke> due = invokes.FindAll(i => i.frame < Time.frameCount && Time.timeValue >= i.due);
            due.Sort((a, b) => a.due.CompareTo(b.due));
            foreach (PendingInvoke i in due)
            {
                if (!invokes.Contains(i)) continue;
                if (!i.owner)
                {
                    invokes.Remove(i);
                    continue;
                }
                invokes.Remove(i);
                Messages.Call(i.owner, i.methodName, null);
            }
        }

        internal static void Forget(MonoBehaviour owner)
        {
            Stop(owner, c => true);
            CancelInvokes(owner, null);
        }
    }
}
