// Stand-in for UnityEngine (Unity engine): AudioSource — every Play/PlayOneShot is recorded in StandIn.Audio.
using UnityEngine.Audio;

namespace UnityEngine
{
    public partial class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public float pitch = 1f;
        public int priority = 128;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public float spatialBlend;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        public AudioMixerGroup outputAudioMixerGroup;

        // Nothing plays: where a sound would be is not kept.
        public float time
        {
            set { }
        }

        public void Play()
        {
            if (clip == null) return;
            StandIn.Audio.Record(this, clip);
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) return;
            StandIn.Audio.Record(this, clip);
        }
    }
}
