/*
 * Routes game audio through one music AudioSource on this object and a UI button source on its
 * first child. Other objects' AudioSources are registered when played through PlaySound,
 * PlayOneShot or PlayMusic, in two dictionaries keyed by instance ID, so later mute changes reach
 * them. Both dictionaries are emptied on every scene load. The soundOn and musicOn flags are the
 * shared state that every play and mute call reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundManager : Singleton<SoundManager>
{
    /// <summary>
    /// Keyed by AudioSource.GetInstanceID, so a source is registered only once.
    /// </summary>
    public Dictionary<int, AudioSource> dynamicSoundSource;
    public Dictionary<int, AudioSource> dynamicMusicSource;

    public AudioClip[] BgMusic;
    public AudioClip[] loadMusic;
    public AudioClip[] gameMusic;
    public AudioClip[] IntenseGameMusic;
    public AudioSource audioSource;
    AudioSource buttonAudioSource;


    public bool soundOn = true;
    public bool musicOn = true;

    protected override void SingletonAwake()
    {

        dynamicSoundSource = new Dictionary<int, AudioSource>();
        dynamicMusicSource = new Dictionary<int, AudioSource>();
        audioSource = GetComponent<AudioSource>();
        buttonAudioSource = transform.GetChild(0).GetComponent<AudioSource>();
        // Subscribed once in Awake; each later scene load then clears the registrations left from
        // the previous scene.
        SceneManager.sceneLoaded += OnLoadCallback;
    }

    #region Background Music function
    public static void Stop_Music()
    {
        if (instance == null)
        {
            return;
        }
        instance.audioSource.Stop();
    }

    /// <summary>
    /// Index must lie within BgMusic; background music plays at full volume.
    /// </summary>
    public static void Play_BG_Music(int Index)
    {
        if (instance == null)
        {
            return;
        }
        instance.audioSource.Stop();
        instance.audioSource.volume = 1;
        instance.audioSource.clip = instance.BgMusic[Index];
        instance.audioSource.mute = !instance.musicOn;
        instance.audioSource.Play();
    }
    /// <summary>
    /// Volume is not set here, so load music keeps whatever volume the previous track left.
    /// </summary>
    public static void Play_Load_Music(int Index)
    {
        if (instance == null)
        {
            return;
        }
        instance.audioSource.Stop();
        instance.audioSource.clip = instance.loadMusic[Index];
        instance.audioSource.mute = !instance.musicOn;
        instance.audioSource.Play();
    }
    public static void Play_Game_Music(int Index)
    {
        if (instance == null)
        {
            return;
        }
        // An index of -1 picks a random track; Random.Range with ints excludes the maximum, so
        // four clips give an index from 0 to 3.
        if (Index == -1)
        {
            Index = Random.Range(0, instance.gameMusic.Length);
        }
        instance.audioSource.Stop();
        instance.audioSource.volume = 0.35f;
        instance.audioSource.clip = instance.gameMusic[Index];
        instance.audioSource.mute = !instance.musicOn;
        instance.audioSource.Play();
    }
    public static void Play_IntenseGame_Music(int Index)
    {
        if (instance == null)
        {
            return;
        }
        if (Index == -1)
        {
            Index = Random.Range(0, instance.IntenseGameMusic.Length);
        }
        instance.audioSource.Stop();
        // Intense music plays at 0.5, louder than regular game music at 0.35.
        instance.audioSource.volume = 0.5f;
        instance.audioSource.clip = instance.IntenseGameMusic[Index];
        instance.audioSource.mute = !instance.musicOn;
        instance.audioSource.Play();
    }

    #endregion
    #region Sound FX function
    /// <summary>
    /// Registers the source so later mute toggles reach it, then applies the volume and the current
    /// sound flag before playing.
    /// </summary>
    public static void PlaySound(AudioSource _audio, float Volume = 1)
    {
        if (instance == null)
        {
            return;
        }
        instance.AddSoundSource(_audio);
        _audio.volume = Volume;
        _audio.mute = !instance.soundOn;
        _audio.Play();
    }
    public static void PlayOneShot(AudioSource _audio, AudioClip clip, float Volume = 1)
    {
        if (instance == null)
        {
            return;
        }
        instance.AddSoundSource(_audio);
        _audio.volume = Volume;
        _audio.mute = !instance.soundOn;
        _audio.PlayOneShot(clip);
    }
    /// <summary>
    /// Music sources are registered under the music flag; only AddMusicSource sets their mute, and
    /// the volume is left untouched.
    /// </summary>
    public static void PlayMusic(AudioSource _audio)
    {
        if (instance == null)
        {
            return;
        }
        instance.AddMusicSource(_audio);
        _audio.Play();
    }

    /// <summary>
    /// The three UI helpers swap the clip on the one shared button source, so a new UI sound
    /// restarts that source with the new clip.
    /// </summary>
    public static void PlayUIButtonSound(UISoundFx.ButtonSoundType soundType)
    {
        AudioClip clip = UISoundFx.GetInstance().GetButonSound(soundType);
        instance.buttonAudioSource.clip = clip;
        PlaySound(instance.buttonAudioSource);
    }

    public static void PlayUITabSound(UISoundFx.TabButtonSoundType soundType)
    {
        AudioClip clip = UISoundFx.GetInstance().GetTabSound(soundType);
        instance.buttonAudioSource.clip = clip;
        PlaySound(instance.buttonAudioSource);
    }

    public static void PlayActivitySound(UISoundFx.ActivitySoundType soundType)
    {
        AudioClip clip = UISoundFx.GetInstance().GetActivitySound(soundType);
        instance.buttonAudioSource.clip = clip;
        PlaySound(instance.buttonAudioSource);
    }





    public static void MuteSound(bool mute)
    {
        if (instance == null)
        {
            return;
        }
        instance.soundOn = !mute;
        instance.buttonAudioSource.mute = !instance.soundOn;
        foreach (AudioSource source in instance.dynamicSoundSource.Values)
        {
            // Destroyed sources test false and are skipped.
            if (source)
            {
                source.mute = mute;
            }
        }
    }
    public static void MuteMusic(bool mute)
    {
        if (instance == null)
        {
            return;
        }
        instance.musicOn = !mute;
        instance.audioSource.mute = mute;
        foreach (AudioSource source in instance.dynamicMusicSource.Values)
        {
            if (source)
            {
                source.mute = mute;
            }
        }
    }
    /// <summary>
    /// Flips soundOn, then MuteSound writes the same value back and applies it: soundOn true
    /// becomes false, every registered source is muted, and false is returned.
    /// </summary>
    public static bool toggleSound()
    {
        if (instance == null)
        {
            return false;
        }
        instance.soundOn = !instance.soundOn;
        MuteSound(!instance.soundOn);
        return instance.soundOn;
    }
    public static bool toggleMusic()
    {
        if (instance == null)
        {
            return false;
        }
        instance.musicOn = !instance.musicOn;
        MuteMusic(!instance.musicOn);
        return instance.musicOn;
    }

    #endregion
    void OnLoadCallback(Scene scene, LoadSceneMode sceneMode)
    {
        // Sources from the unloaded scene are dropped, so later mute loops never touch them.
        instance.dynamicSoundSource.Clear();
        instance.dynamicMusicSource.Clear();
    }

    public void AddSoundSource(AudioSource _source)
    {
        if (dynamicSoundSource.ContainsKey(_source.GetInstanceID()))
        {
            return;
        }
        // Mute is applied only on first registration; later calls for the same source return
        // early.
        _source.mute = !soundOn;
        dynamicSoundSource.Add(_source.GetInstanceID(), _source);
    }
    public void AddMusicSource(AudioSource _source)
    {
        if (dynamicMusicSource.ContainsKey(_source.GetInstanceID()))
        {
            return;
        }
        _source.mute = !musicOn;
        dynamicMusicSource.Add(_source.GetInstanceID(), _source);
    }

    /// <summary>
    /// Stores the flags only; existing sources keep their mute state until the next play or mute
    /// call.
    /// </summary>
    public void Initialize(bool sound, bool music)
    {
        soundOn = sound;
        musicOn = music;
    }
}
