// Stand-in for Spine's Spine.Unity.SkeletonAnimation: a SkeletonRenderer whose AnimationState advances by game time each Update.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : SkeletonRenderer
    {
        [System.NonSerialized] AnimationState animationState;

        // A field in Spine; a property here so the state is built on first use (a cloned prefab builds its own).
        public AnimationState state
        {
            get
            {
                EnsureBuilt();
                return animationState;
            }
        }

        public AnimationState AnimationState { get { return state; } }

        protected override void OnBuilt(SkeletonData data)
        {
            animationState = new AnimationState(data);
        }

        protected void Update()
        {
            state.Update(Time.deltaTime);
        }
    }
}
