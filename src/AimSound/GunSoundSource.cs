using UnityEngine;

namespace AimSound
{
    /// <summary>
    /// The looping fire sound of another player's gun (a child of the gun with its audio source), played while
    /// that player fires.
    /// </summary>
    public class GunSoundSource : MonoBehaviour
    {
        public AudioSource audioSource;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            SoundManager.PlaySound(audioSource);
        }

        public void Stop()
        {
            isPlaying = false;
            audioSource.Stop();
        }
    }
}
