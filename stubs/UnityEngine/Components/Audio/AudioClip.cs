// Stand-in for UnityEngine (Unity engine): AudioClip — a sound asset with its name and length.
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

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.seconds = frequency > 0 ? (float)lengthSamples / frequency : 0f;
            return clip;
        }
    }
}
