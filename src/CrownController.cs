/*
 * Each LateUpdate, after the target has moved, places this object 0.48 units from the target along
 * its z rotation and 1.5 units higher, with no rotation.
 */
using UnityEngine;

public class CrownController : MonoBehaviour {
    public Transform target;
    private Vector3 startLocalScale;
    void Start() {
        startLocalScale = transform.localScale;
    }

    void LateUpdate() {
        float rotationZ = target.eulerAngles.z;
        // At a z rotation of 90 degrees the offset from the target is (0, 0.48 + 1.5) = (0, 1.98).
        Vector3 position = new Vector3(0.48f * Mathf.Cos(rotationZ * Mathf.Deg2Rad) + target.position.x, 0.48f * Mathf.Sin(rotationZ * Mathf.Deg2Rad) + target.position.y + 1.5f, 0);
        transform.position = position;
        transform.rotation = Quaternion.identity;
    }
}
