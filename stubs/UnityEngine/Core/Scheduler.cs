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
            internal float repeatRate;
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
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        private static void Advance(Coroutine c)
        {
            while (!c.done)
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
                    Finish(c);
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
                    case Coroutine other:
                        if (other.done) continue;
                        other.waiter = c;
                        return;
                    case IEnumerator nested:
                        Coroutine child = new Coroutine { owner = c.owner, routine = nested };
                        coroutines.Add(child);
                        Advance(child);
                        if (child.done) continue;
                        c.waitingFor = child;
                        child.waiter = c;
                        return;
                    case YieldInstruction _:
                        return;
                    default:
                        c.waitingFor = null;
                        return;
                }
            }
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            Coroutine waiter = c.waiter;
            c.waiter = null;
            if (waiter != null && !waiter.done && waiter.waitingFor == c) Advance(waiter);
        }

        private static bool IsDue(Coroutine c, Phase phase)
        {
            switch (c.waitingFor)
            {
                case null:
                    return phase == Phase.Frame && Time.frameCount >= c.resumeFrame;
                case WaitForSeconds _:
                    return phase == Phase.Frame && Time.frameCount >= c.resumeFrame && Time.timeValue >= c.resumeTime;
                case AsyncOperation operation:
                    return phase == Phase.Frame && operation.isDone;
                case WaitForFixedUpdate _:
                    return phase == Phase.Fixed;
                case WaitForEndOfFrame _:
                    return phase == Phase.EndOfFrame;
                default:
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

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            invokes.Add(new PendingInvoke { owner = owner, methodName = methodName, due = Time.timeValue + time, repeatRate = repeatRate, frame = Time.frameCount });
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
                if (i.repeatRate > 0f) i.due += i.repeatRate;
                else invokes.Remove(i);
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
