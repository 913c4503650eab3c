/*
 * Scrolls each cloud left at its own speed. Once a cloud lies more than Manager.instance.width + 5
 * left of the camera, its x is mirrored across world zero so it reappears on the right.
 */
using UnityEngine;

public class CloudController : MonoBehaviour {
    public Cloud[] clouds;
    [SerializeField]
    float speed;

    void Update() {
        float X = 0;
        for (int i = 0; i < clouds.Length; i++) {
            clouds[i].cloud.Translate(Vector3.left * Time.smoothDeltaTime * clouds[i].speed);
            X = -clouds[i].cloud.position.x + Camera.main.transform.position.x;
            // With width 10 and the camera at x 0, a cloud at -15.1 gives X = 15.1, which is over
            // 15, so it jumps to 15.1.
            if (X > Manager.instance.width + 5) {
                clouds[i].cloud.position = new Vector3(-clouds[i].cloud.position.x, clouds[i].cloud.position.y, clouds[i].cloud.position.z);
            }
        }
    }
}

[System.Serializable]
public class Cloud {
    public Transform cloud;
    public float speed;
}
