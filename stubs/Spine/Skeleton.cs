// Stand-in for Spine's Spine.Skeleton, Skin and Bone: a skeleton instance with its flip, its chosen skin and the bones asked for by name.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();

        public Skeleton(SkeletonData data) { Data = data; }

        public SkeletonData Data { get; private set; }
        public bool FlipX { get; set; }
        public Skin Skin { get; private set; }

        // The stand-in has no bone data, so every name asked for gets its own bone, kept for later lookups.
        public Bone FindBone(string boneName)
        {
            if (boneName == null) return null;
            Bone bone;
            if (!bones.TryGetValue(boneName, out bone))
            {
                bone = new Bone(boneName);
                bones[boneName] = bone;
            }
            return bone;
        }

        public void SetSkin(string skinName) { Skin = new Skin(skinName); }

        // No slots or attachments are modelled, so there is nothing to reset.
        public void SetSlotsToSetupPose() { }
    }

    public class Skin
    {
        public Skin(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public class Bone
    {
        public Bone(string name) { Name = name; }
        public string Name { get; private set; }
        public float X { get; set; }
        public float Y { get; set; }
    }
}
