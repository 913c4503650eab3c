// Stand-in for Unity's ParticleSystem: play state over game time (no particles); Play and Stop reach child systems too.
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float startRotation;
        public float duration = 5f;
        public bool loop = true;
        [NonSerialized] bool playing;
        [NonSerialized] float startedAt;

        public bool isPlaying
        {
            // A non-looping system counts as stopped as soon as duration has passed, while in
            // Unity isPlaying stays true until its last particles have died; no particles are
            // emitted here.
            get { return playing && gameObject.activeInHierarchy && (loop || Time.time - startedAt < duration); }
        }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                p.playing = true;
                p.startedAt = Time.time;
            }
        }

        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem p in Targets(withChildren)) p.playing = false;
        }

        ParticleSystem[] Targets(bool withChildren)
        {
            return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }
    }
}
