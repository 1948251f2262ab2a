// Stand-in for UnityEngine (Unity engine): AudioClip.
namespace UnityEngine
{
    public sealed partial class AudioClip : Object
    {
        private AudioClip()
        {
        }

        // No sound data: every clip is empty.
        public float length { get; }
    }
}
