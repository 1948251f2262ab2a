// Stand-in for UnityEngine (Unity engine): ParticleSystem — an effect that is played and stopped.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        private bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }
    }
}
