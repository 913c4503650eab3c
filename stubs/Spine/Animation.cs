// Stand-in for Spine's Spine.Animation: a named animation of the skeleton data with its length in seconds (no timelines).
namespace Spine
{
    public class Animation
    {
        public string name;
        public float duration;

        public Animation(string name, float duration)
        {
            this.name = name;
            this.duration = duration;
        }

        public string Name { get { return name; } }
        public float Duration { get { return duration; } set { duration = value; } }

        public override string ToString() { return name; }
    }
}
