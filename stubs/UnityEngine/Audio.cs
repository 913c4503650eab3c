// Stand-in for Unity's AudioSource and AudioClip: playback state over game time (no sound).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // Seconds; 0 means unknown length, so a started clip plays until stopped.
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool mute;
        public bool playOnAwake = true;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;

        public bool isPlaying
        {
            get
            {
                if (!playing || !isActiveAndEnabled || clip == null) return false;
                return loop || clip.length <= 0f || Time.time - startedAt < clip.length;
            }
        }

        public void Play()
        {
            if (!isActiveAndEnabled || clip == null) return;
            playing = true;
            startedAt = Time.time;
        }

        public void Stop() { playing = false; }

        void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        void OnDisable() { playing = false; }
    }
}
