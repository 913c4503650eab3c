// Stand-in for Spine's Spine.SkeletonData: the shared data of a skeleton; here only its animations (animations and Animations are the same list).
namespace Spine
{
    public class SkeletonData
    {
        public ExposedList<Animation> animations = new ExposedList<Animation>();

        public ExposedList<Animation> Animations { get { return animations; } }

        public Animation FindAnimation(string animationName)
        {
            for (int i = 0; i < animations.Count; i++)
                if (animations.Items[i].name == animationName) return animations.Items[i];
            return null;
        }
    }
}
