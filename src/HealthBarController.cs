/*
 * Keeps a UI health bar placed under a tracked stick man every frame. Update calls SetPostion with
 * stickMan whenever one is set; PlayerController.SpawnHealthBar places the bar once and then
 * assigns stickMan.
 */
using UnityEngine;

public class HealthBarController : MonoBehaviour
{
    [HideInInspector]
    public Transform stickMan;
    [SerializeField] private float diff;

    // Update is called once per frame
    void Update()
    {
        if (stickMan != null)
            SetPostion(stickMan);
    }

    public void SetPostion(Transform tf)
    {
        // Takes the target lowered by diff and the camera's x and y, both in screen pixels
        // relative to the world origin, so endPoint becomes the target's pixel offset from the
        // camera.
        Vector3 endPoint = Camera.main.WorldToScreenPoint(new Vector3(tf.position.x, tf.position.y - diff, tf.position.z)) - Camera.main.WorldToScreenPoint(Vector3.zero);
        Vector3 startPoint = Camera.main.WorldToScreenPoint(new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0)) - Camera.main.WorldToScreenPoint(Vector3.zero);
        endPoint = endPoint - startPoint;
       
        // Scales pixels to a reference layout: screens 9:16 or narrower use a 1080-wide reference,
        // others a 1920-high one. A 720x1440 screen has ratio 0.5, so offsets are multiplied by
        // 1.5.
        if (((float)Screen.width / Screen.height) <= 0.5625f)
        {
            endPoint = new Vector3(endPoint.x * (1080f / Screen.width), endPoint.y * (1080f / Screen.width), endPoint.z);
            transform.localPosition = endPoint;
        }     
        else
        {
            endPoint = new Vector3(endPoint.x * (1920f / Screen.height), endPoint.y * (1920f / Screen.height), endPoint.z);
        }
        transform.localPosition = endPoint;
    }
}
