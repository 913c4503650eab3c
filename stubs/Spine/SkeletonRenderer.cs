// Stand-in for Spine's Spine.Unity.SkeletonRenderer: holds the skeleton built (on first use) from skeletonDataAsset; nothing is drawn.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonRenderer : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;

        [System.NonSerialized] Skeleton skeleton;
        [System.NonSerialized] SkeletonDataAsset builtFrom;

        public Skeleton Skeleton
        {
            get
            {
                EnsureBuilt();
                return skeleton;
            }
        }

        // Builds the skeleton (and, in SkeletonAnimation, its state) for the current asset, again if the asset was swapped.
        protected void EnsureBuilt()
        {
            if (skeleton != null && ReferenceEquals(builtFrom, skeletonDataAsset)) return;
            builtFrom = skeletonDataAsset;
            SkeletonData data = skeletonDataAsset != null ? skeletonDataAsset.GetSkeletonData(true) : new SkeletonData();
            skeleton = new Skeleton(data);
            OnBuilt(data);
        }

        protected virtual void OnBuilt(SkeletonData data) { }

        // Where Spine rebuilds the mesh from the posed skeleton; the stand-in draws nothing.
        public virtual void LateUpdate()
        {
            EnsureBuilt();
        }
    }
}
