// Stand-in host control (namespace StandIn) for AudioSource: the sounds played since the last reset.
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
    public static partial class Audio
    {
        public sealed class PlayedSound
        {
            public AudioSource source;
            public AudioClip clip;
            public bool mute;
        }

        private static readonly List<PlayedSound> played = new List<PlayedSound>();

        static Audio()
        {
            Engine.OnReset += played.Clear;
        }

        public static IReadOnlyList<PlayedSound> Played
        {
            get { return played; }
        }

        internal static void Record(AudioSource source, AudioClip clip)
        {
            played.Add(new PlayedSound { source = source, clip = clip, mute = source.mute });
        }
    }
}
