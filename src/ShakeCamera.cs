/*
 * Shakes a camera transform and eases it back to the origin. Shake sets a per-frame offset and a
 * duration counted in frames. Update adds the offset while frames remain, and FixedUpdate keeps
 * SmoothDamping x and y toward 0.
 */
using UnityEngine;

public class ShakeCamera : MonoBehaviour
{
    public static ShakeCamera instance;
    public Vector2 velocity;
    public float smoothTimeX;
    public float smoothTimeY;
    public Transform cam;

    private float shakeTimer;
    private Vector2 shakeAmount;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }

    private void OnEnable()
    {
        shakeTimer = -1;
    }

    void FixedUpdate()
    {
        float posX = Mathf.SmoothDamp(cam.position.x, 0, ref velocity.x, smoothTimeX);
        float posY = Mathf.SmoothDamp(cam.position.y, 0, ref velocity.y, smoothTimeY);
        cam.position = new Vector3(posX, posY, cam.position.z);
    }



    public void Update()
    {
        if (shakeTimer > 0)
        {
            cam.position = new Vector3(cam.position.x + shakeAmount.x, cam.position.y + shakeAmount.y, cam.position.z);
            // shakeTimer counts Update calls, not seconds, so a shakeDur of 10 applies the offset
            // on ten frames.
            shakeTimer -= 1;
        }
    }

    public void Shake(float shakePwr, float shakeDur, float angle)
    {
        // The offset points opposite the given angle: angle 0 with power 0.2 pushes by (-0.2, 0).
        shakeAmount = new Vector2(Mathf.Cos(Mathf.Deg2Rad * angle), Mathf.Sin(Mathf.Deg2Rad * angle)) * shakePwr * -1;
        shakeTimer = shakeDur;
    }
}
