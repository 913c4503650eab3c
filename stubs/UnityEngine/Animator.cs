// Stand-in for Unity's Animator: plays one clip (length and events set by the host) from the start each time it is enabled.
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

    public class Animator : Behaviour
    {
        public float clipLength;
        public List<AnimationEventStub> events = new List<AnimationEventStub>();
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
            List<AnimationEventStub> due = new List<AnimationEventStub>();
            foreach (AnimationEventStub e in events)
                if (e != null && (e.time > from || (from == 0f && e.time <= 0f)) && e.time <= to) due.Add(e);
            due.Sort((a, b) => a.time.CompareTo(b.time));
            foreach (AnimationEventStub e in due)
            {
                if (!running || !playing) return;
                Engine.SendToObject(gameObject, e.functionName, null);
            }
            if (to >= clipLength) playing = false;
        }
    }
}
