// Stand-in for UnityEngine (Unity engine): AudioClip.
namespace UnityEngine
{
    public sealed partial class AudioClip : Object
    {
        private float seconds;

        private AudioClip()
        {
        }

        public float length
        {
            get { return seconds; }
        }
    }
}
