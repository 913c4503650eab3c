// Stand-in for Unity's Animator: plays one clip (length, events, loop and position keys for one transform, set by the host)
// from the start each time it is enabled.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Serializable]
    public class AnimationEventStub
    {
        public float time;
        public string functionName;
    }

    [Serializable]
    public class PositionKeyStub
    {
        public float time;
        public Vector3 localPosition;
    }

    public class Animator : Behaviour
    {
        public float clipLength;
        public List<AnimationEventStub> events = new List<AnimationEventStub>();
        public bool loop;
        // The keys move keyed, interpolated over the clip's time; before the first key and after the last it holds them.
        public Transform keyed;
        public List<PositionKeyStub> keys = new List<PositionKeyStub>();
        [NonSerialized] float playTime;
        [NonSerialized] bool playing;

        void OnEnable()
        {
            playTime = 0f;
            playing = true;
        }

        // Engine, once a frame after coroutines: advance and fire each event whose time is passed; stop at the clip's end.
        internal void Tick(float dt)
        {
            if (!playing) return;
            float from = playTime;
            float to = Math.Min(from + dt, clipLength);
            playTime = to;
            if (keyed != null && keys.Count > 0) keyed.localPosition = Sample(to);
            List<AnimationEventStub> due = new List<AnimationEventStub>();
            foreach (AnimationEventStub e in events)
                if (e != null && (e.time > from || (from == 0f && e.time <= 0f)) && e.time <= to) due.Add(e);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach (AnimationEventStub e in due)
            {
                if (!running || !playing) return;
                Engine.SendToObject(gameObject, e.functionName, null);
            }
            if (to >= clipLength)
            {
                if (loop) playTime = 0f;
                else playing = false;
            }
        }

        Vector3 Sample(float time)
        {
            PositionKeyStub before = keys[0];
            foreach (PositionKeyStub k in keys)
            {
                if (k.time > time)
                    return k == before ? k.localPosition : Vector3.Lerp(before.localPosition, k.localPosition, (time - before.time) / (k.time - before.time));
                before = k;
            }
            return before.localPosition;
        }
    }
}
