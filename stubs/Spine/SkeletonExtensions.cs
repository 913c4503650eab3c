// Stand-in for Spine's Spine.Unity.SkeletonExtensions: SetPosition places a bone at a point in skeleton space.
using UnityEngine;

namespace Spine.Unity
{
    public static class SkeletonExtensions
    {
        public static Vector2 SetPosition(this Bone bone, Vector3 position)
        {
            bone.X = position.x;
            bone.Y = position.y;
            return new Vector2(position.x, position.y);
        }
    }
}
