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

        private bool playing;
        private float playStart;
        private float oneShotsEnd = float.MinValue;

        public float time
        {
            set
            {
                if (playing) playStart = Time.time - value / Mathf.Max(Mathf.Abs(pitch), 0.0001f);
            }
        }

        public void Play()
        {
            if (clip == null) return;
            playing = true;
            playStart = Time.time;
            StandIn.Audio.Record(this, clip, false);
        }

        public void Stop()
        {
            playing = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip == null) return;
            oneShotsEnd = Mathf.Max(oneShotsEnd, Time.time + clip.length / Mathf.Max(Mathf.Abs(pitch), 0.0001f));
            StandIn.Audio.Record(this, clip, true);
        }
    }
}
