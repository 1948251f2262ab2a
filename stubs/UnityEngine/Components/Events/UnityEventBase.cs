// Stand-in for UnityEngine.Events (Unity engine): UnityEventBase — the listener list shared by the UnityEvents.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract partial class UnityEventBase
    {
        private List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners()
        {
            listeners.Clear();
        }

        internal void Add(Delegate listener)
        {
            listeners.Add(listener);
        }

        internal void Remove(Delegate listener)
        {
            listeners.Remove(listener);
        }

        // The listeners at the time of the call, so that a listener may add or remove listeners.
        internal Delegate[] Snapshot()
        {
            return listeners.ToArray();
        }
    }
}
