// Stand-in for UnityEngine (Unity engine): ParticleSystem.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        private bool playing;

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
