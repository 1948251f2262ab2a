/*
 * Plays gun sounds on an AudioSource and fades them out with a linear Interpolator. Each Play or
 * FadeOut call installs a new interpolator. While that interpolator moves, Update sets the volume
 * to startVolume times its value. Once it rests at 0, Kill stops the source, restores the volume
 * and drops the interpolator, so later frames do nothing. Most entry points fetch the AudioSource
 * lazily the first time they run.
 */
using UnityEngine;
using System;


[Serializable]
public class GunAudioSource
{
    [Range(0, 256)]
    public int priority;
    [Range(-3, 3f)]
    public float pitch = 1;
    [Range(0, 1f)]
    public float volume = 1;
    /// <summary>
    /// Fade length in seconds, used by the Play overload that takes this config.
    /// </summary>
    public float WeaponSoundFadeOutTime = 0.5f;
}


public class GunSoundHandle : MonoBehaviour
{
    private Interpolator interpolator;
    private AudioSource audioSource;
    /// <summary>
    /// Baseline volume that every fade scales; it is restored after a fade completes.
    /// </summary>
    private float startVolume;
    bool wasNotActive = false;
    float weaponFallOff = 0.5f;

    public void InitHanlder()
    {
        audioSource = GetComponent<AudioSource>();
        startVolume = audioSource.volume;
    }

    public void Play(AudioClip audioClip, GunAudioSource gunAudioSource)
    {
        if (audioSource == null)
        {
            InitHanlder();
        }

        interpolator = new Interpolator(1, Interpolator.CurveType.Linear);
        // Overwrites the baseline, so later plays without a config reuse this volume.
        startVolume = gunAudioSource.volume;
        audioSource.volume = gunAudioSource.volume;
        audioSource.priority = gunAudioSource.priority;
        audioSource.pitch = gunAudioSource.pitch;
        weaponFallOff = gunAudioSource.WeaponSoundFadeOutTime;
        audioSource.clip = audioClip;
        // Playback and the fade start only when the object is active in the hierarchy.
        if (gameObject.activeInHierarchy)
        {
            audioSource.Play();
            interpolator.SetValue(1);
            interpolator.MoveTo(0, weaponFallOff);
            wasNotActive = true;
        }
        else
        {
            wasNotActive = false;
        }
    }

    public void Play(AudioClip audioClip, float fadeOutTime)
    {
        if(audioSource == null)
        {
            InitHanlder();
        }

        audioSource.volume = startVolume;
        interpolator = new Interpolator(1, Interpolator.CurveType.Linear);
        audioSource.clip = audioClip;
        audioSource.Play();
        if (gameObject.activeInHierarchy)
        {
            audioSource.Play();
            interpolator.SetValue(1);
            interpolator.MoveTo(0, fadeOutTime);
            wasNotActive = true;
        }
        else
        {
            wasNotActive = false;
        }
    }

    public void Play(float fadeOutTime)
    {
        if (audioSource == null)
        {
            InitHanlder();
        }

        audioSource.volume = startVolume;
        interpolator = new Interpolator(1, Interpolator.CurveType.Linear);
        audioSource.Play();
        FadeOut(fadeOutTime);
    }


    public void PlayOneShot(AudioClip audioClip)
    {
        // Does not fetch the AudioSource lazily; InitHanlder or another Play call must already
        // have run.
        audioSource.PlayOneShot(audioClip);
    }

    public void Play()
    {
        if (audioSource == null)
        {
            InitHanlder();
        }
        // Requires a clip to be assigned and starts at a random point in it, e.g. anywhere from 0
        // to 2 s of a 2 s clip.
        var startTime = UnityEngine.Random.Range(0, audioSource.clip.length);
        audioSource.Play();
        audioSource.time = startTime;
        audioSource.volume = startVolume;
        interpolator = new Interpolator(1, Interpolator.CurveType.Linear);
        // The interpolator is held at 1 and not moved, so the volume stays at startVolume until
        // Stop or FadeOut is called.
        interpolator.SetValue(1);
    }

    public void FadeOut(float fadeOutTime)
    {
        if (audioSource == null)
        {
            InitHanlder();
        }

        audioSource.volume = startVolume;
        interpolator = new Interpolator(1, Interpolator.CurveType.Linear);
        interpolator.SetValue(1);
        interpolator.MoveTo(0, fadeOutTime);
    }


    private void LocalPlay()
    {
        audioSource.Play();
        interpolator.SetValue(1);
        interpolator.MoveTo(0, weaponFallOff);
    }

    public void Stop(float fadeOutTime)
    {
        if (audioSource == null)
        {
            InitHanlder();
        }

        if (interpolator == null)
        {
            interpolator = new Interpolator(1, Interpolator.CurveType.Linear);
        }

        // With zero fade time the value is set straight to 0, and Update treats that as finished
        // once the interpolator is not moving.
        if (fadeOutTime == 0)
        {
            interpolator.SetValue(0);
            return;
        }

        interpolator.SetValue(1);
        interpolator.MoveTo(0, fadeOutTime);
    }

    public void Update()
    {

        if (audioSource == null)
        {
            InitHanlder();
        }

        if (interpolator != null)
        {
            if (interpolator.IsMoving())
            {
                audioSource.volume = startVolume * interpolator.GetValue();
            }
            else
            {
                // Reaching rest at 0 means a fade has finished, so the source is stopped; after
                // Kill clears the interpolator, this branch is not reached again.
                if (interpolator.GetValue() == 0)
                {
                    this.Kill();
                }
            }
        }
    }


    void Kill()
    {
        audioSource.Stop();
        audioSource.volume = startVolume;
        interpolator = null;
    }

    void Despawn()
    {
        wasNotActive = false;
        PoolManager.Despawn(this.gameObject);
    }


    void OnEnable()
    {
    }
}
