/*
 * Lets the held left mouse button drag one Spine bone for aiming. On the first held frame it only
 * calls OnAim on the sibling SkeletonAnimController. On later held frames it moves the bone toward
 * the cursor, and on release it calls OnReset. The bone is looked up once in Start, so boneName
 * must match a bone by then.
 */
using UnityEngine;
using Spine;
using Spine.Unity;


public class CharacterTargetController : MonoBehaviour {

    public SkeletonAnimation skeletonAnimation;
    [SpineBone(dataField: "skeletonAnimation")]
    public string boneName;
    Bone bone;
    bool isClick;


    void OnValidate() {
        if (skeletonAnimation == null) skeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    // Use this for initialization
    void Start() {
        bone = skeletonAnimation.Skeleton.FindBone(boneName);
    }

    // Update is called once per frame
    void Update() {
        if (Input.GetMouseButton(0)) {
            if (!isClick) {
                isClick = true;
                GetComponent<SkeletonAnimController>().OnAim();
            } else {
                var mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // The cursor is converted into the skeleton's local space. When the skeleton is
                // flipped on X, local x is negated to match the mirrored skeleton.
                Vector3 newPos = skeletonAnimation.transform.InverseTransformPoint(mouseWorldPos);
                if (skeletonAnimation.Skeleton.FlipX) {
                    newPos.x *= -1;
                }
                bone.SetPosition(newPos);
            }
        }
        if (Input.GetMouseButtonUp(0)) {
            GetComponent<SkeletonAnimController>().OnReset();
            isClick = false;
        }
    }

}
