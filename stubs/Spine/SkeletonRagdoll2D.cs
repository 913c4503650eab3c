// Stand-in for Spine's Spine.Unity.Modules.SkeletonRagdoll2D: Apply hands the figure to 2D physics; here a child
// "RagdollRoot" object with a simulated dynamic Rigidbody2D (RootRigidbody) that starts where the skeleton stands.
using UnityEngine;

namespace Spine.Unity.Modules
{
    public class SkeletonRagdoll2D : MonoBehaviour
    {
        public Rigidbody2D RootRigidbody { get; private set; }
        public bool IsActive { get; private set; }

        public void Apply()
        {
            if (RootRigidbody == null)
            {
                GameObject root = new GameObject("RagdollRoot");
                root.transform.parent = transform;
                RootRigidbody = root.AddComponent<Rigidbody2D>();
            }
            Transform t = RootRigidbody.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            RootRigidbody.bodyType = RigidbodyType2D.Dynamic;
            RootRigidbody.simulated = true;
            RootRigidbody.velocity = Vector2.zero;
            RootRigidbody.position = t.position;
            IsActive = true;
        }
    }
}
