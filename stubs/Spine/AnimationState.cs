// Stand-in for Spine's Spine.AnimationState and TrackEntry: per track, the current animation and a queue of the next ones,
// advanced by Update(delta); a queued entry starts once the current one has played for its delay (by default, its duration).
using System.Collections.Generic;

namespace Spine
{
    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public float MixDuration { get; set; }
        public float AttachmentThreshold { get; set; }

        public bool IsComplete { get { return TrackTime >= Animation.duration; } }
    }

    public class AnimationState
    {
        readonly SkeletonData data;
        readonly Dictionary<int, TrackEntry> current = new Dictionary<int, TrackEntry>();
        readonly Dictionary<int, List<TrackEntry>> queued = new Dictionary<int, List<TrackEntry>>();

        public AnimationState(SkeletonData data) { this.data = data; }

        public SkeletonData Data { get { return data; } }

        public TrackEntry GetCurrent(int trackIndex)
        {
            TrackEntry entry;
            return current.TryGetValue(trackIndex, out entry) ? entry : null;
        }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Queue(trackIndex).Clear();
            TrackEntry entry = NewEntry(trackIndex, animationName, loop);
            current[trackIndex] = entry;
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            List<TrackEntry> queue = Queue(trackIndex);
            TrackEntry last = queue.Count > 0 ? queue[queue.Count - 1] : GetCurrent(trackIndex);
            TrackEntry entry = NewEntry(trackIndex, animationName, loop);
            if (last == null)
            {
                current[trackIndex] = entry;
                return entry;
            }
            // Delay counts from the start of the entry before; zero or less means "when that one ends" (plus delay).
            if (delay <= 0f)
            {
                float duration = last.Animation.duration;
                if (last.Loop && duration > 0f) delay += duration * (1 + (int)(last.TrackTime / duration));
                else delay += System.Math.Max(duration, last.TrackTime);
                if (delay < 0f) delay = 0f;
            }
            entry.Delay = delay;
            queue.Add(entry);
            return entry;
        }

        public void Update(float delta)
        {
            foreach (int track in new List<int>(current.Keys))
            {
                TrackEntry entry = current[track];
                entry.TrackTime += delta;
                List<TrackEntry> queue = Queue(track);
                while (queue.Count > 0 && entry.TrackTime >= queue[0].Delay)
                {
                    TrackEntry next = queue[0];
                    queue.RemoveAt(0);
                    next.TrackTime = entry.TrackTime - next.Delay;
                    entry = next;
                }
                current[track] = entry;
            }
        }

        TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
        {
            // A name missing from the data still plays, as an animation of length 0, so a scene without that clip keeps running.
            Animation animation = data.FindAnimation(animationName) ?? new Animation(animationName, 0f);
            return new TrackEntry { TrackIndex = trackIndex, Animation = animation, Loop = loop };
        }

        List<TrackEntry> Queue(int trackIndex)
        {
            List<TrackEntry> queue;
            if (!queued.TryGetValue(trackIndex, out queue))
            {
                queue = new List<TrackEntry>();
                queued[trackIndex] = queue;
            }
            return queue;
        }
    }
}
