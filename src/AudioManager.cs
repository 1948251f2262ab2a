using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The match's game sounds (the hit marker...), played on its audio source through SoundManager, which mutes them
/// with the sound setting.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
    public enum GameSoundEventType
    {
        Hitmarker
    }

    [Serializable]
    public class GameSound
    {
        public GameSoundEventType type;
        public AudioClip clip;
        public float volume = 1f;
    }

    public AudioSource audioSource;
    public List<GameSound> gameSounds = new List<GameSound>();

    /// <summary>
    /// Plays the sound of the event after delay seconds.
    /// </summary>
    public void PlaySound(GameSoundEventType soundType, float delay)
    {
        if (delay > 0f)
        {
            StartCoroutine(PlayDelayed(soundType, delay));
        }
        else
        {
            Play(soundType);
        }
    }

    IEnumerator PlayDelayed(GameSoundEventType soundType, float delay)
    {
        yield return new WaitForSeconds(delay);
        Play(soundType);
    }

    void Play(GameSoundEventType soundType)
    {
        GameSound sound = gameSounds.Find(s => s.type == soundType);
        if (sound != null)
        {
            SoundManager.PlayOneShot(audioSource, sound.clip, sound.volume);
        }
    }
}
