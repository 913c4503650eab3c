// Stand-in for Spine's Spine.Unity.SkeletonDataAsset: the asset a skeleton is built from; here it carries only the list of animations.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        SkeletonData skeletonData;

        public SkeletonDataAsset() { }

        public SkeletonDataAsset(params Spine.Animation[] animations)
        {
            skeletonData = new SkeletonData();
            foreach (Spine.Animation animation in animations) skeletonData.animations.Add(animation);
        }

        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData == null) skeletonData = new SkeletonData();
            return skeletonData;
        }
    }
}
