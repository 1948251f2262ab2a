// Stand-in for UnityEngine (Unity engine): ParticleSystem.
namespace UnityEngine
{
    public partial class ParticleSystem : Component
    {
        // Nothing is shown: whether it plays is not kept.
        public void Play()
        {
        }

        public void Stop()
        {
        }
    }
}
