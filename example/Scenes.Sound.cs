using System;
using System.Collections.Generic;
using UnityEngine;

// The kept sound managers: SoundManager's music source (with the UI source as its first child) and UISoundFx's
// default button and tab clips and a clip for every activity sound.
public static partial class Scenes
{
    static partial void BuildSound(SceneKit kit, GameObject managers)
    {
        GameObject go = kit.Child(managers, "Sound");
        kit.Add<AudioSource>(go, "UISource");
        SoundManager sound = kit.Add<SoundManager>(go);
        sound.audioSource = kit.Add<AudioSource>(go);
        sound.BgMusic = new[] { Asset<AudioClip>("MenuMusic") };
        UISoundFx fx = kit.Add<UISoundFx>(go);
        fx.allButtonSound = new List<UISoundFx.ButtonSound> { new UISoundFx.ButtonSound { audioClip = Asset<AudioClip>("Button") } };
        fx.allTabButtonSound = new List<UISoundFx.TabButtonSound> { new UISoundFx.TabButtonSound { audioClip = Asset<AudioClip>("Tab") } };
        fx.allActivitySound = new List<UISoundFx.ActivitySound>();
        foreach (UISoundFx.ActivitySoundType type in Enum.GetValues(typeof(UISoundFx.ActivitySoundType)))
        {
            fx.allActivitySound.Add(new UISoundFx.ActivitySound { soundType = type, audioClip = Asset<AudioClip>(type.ToString()) });
        }
    }
}
