// Stand-in for UnityEngine (Unity engine): MonoBehaviour.
using System.Collections;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool live;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Scheduler.AddInvoke(this, methodName, time);
        }

        public void CancelInvoke(string methodName)
        {
            Scheduler.CancelInvokes(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scheduler.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = Messages.Call(this, methodName, null) as IEnumerator;
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: " + methodName + " gave no coroutine.");
                return null;
            }
            return Scheduler.Start(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            Scheduler.Stop(this, c => c.methodName == methodName);
        }

        public void StopAllCoroutines()
        {
            Scheduler.Stop(this, c => true);
        }
    }
}
