// Stand-in for UnityEngine (Unity engine): AsyncOperation of a scene load.
namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction
    {
        private bool finished;

        public bool allowSceneActivation = true;

        public float progress { get; internal set; }

        public bool isDone
        {
            get { return finished; }
        }

        internal void Finish()
        {
            progress = 1f;
            finished = true;
        }
    }
}
