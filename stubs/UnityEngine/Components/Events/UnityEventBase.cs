// Stand-in for UnityEngine.Events (Unity engine): UnityEventBase, the listener list.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract partial class UnityEventBase
    {
        private List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate listener)
        {
            listeners.Add(listener);
        }

        // A copy: a listener may add or remove listeners.
        internal Delegate[] Snapshot()
        {
            return listeners.ToArray();
        }
    }
}
