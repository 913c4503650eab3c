// Stand-in for NGUI's UIScrollView (with the UIDragScrollView area on it): a finger that goes down inside its drag
// area drags its content sideways, so the content follows the finger, and on release onDragFinished is told
// (UICenterOnChild centres the nearest child there). NGUI's UI camera shows 2 world units over the screen's height,
// centred on the world origin, which is how screen points map to the UI here.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public delegate void OnDragNotification();

    /// <summary>The drag area in the scroll view's local units, centred on it.</summary>
    public Vector2 dragSize = new Vector2(1080f, 400f);
    public OnDragNotification onDragFinished;

    bool isDragging;
    int fingerId;
    Vector3 lastPoint;

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            Vector3 point = UIPoint(touch.position);
            if (!isDragging)
            {
                if (touch.phase == TouchPhase.Began && InDragArea(point))
                {
                    isDragging = true;
                    fingerId = touch.fingerId;
                    lastPoint = point;
                }
                continue;
            }
            if (touch.fingerId != fingerId) continue;
            // The list scrolls sideways only; the content is the scroll view's children.
            foreach (Transform child in transform)
            {
                child.position = child.position + new Vector3(point.x - lastPoint.x, 0f, 0f);
            }
            lastPoint = point;
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                isDragging = false;
                if (onDragFinished != null) onDragFinished();
            }
        }
    }

    bool InDragArea(Vector3 point)
    {
        Vector3 local = transform.InverseTransformPoint(point);
        return Mathf.Abs(local.x) <= dragSize.x / 2f && Mathf.Abs(local.y) <= dragSize.y / 2f;
    }

    static Vector3 UIPoint(Vector2 screen)
    {
        float unitsPerPixel = 2f / Screen.height;
        return new Vector3((screen.x - Screen.width / 2f) * unitsPerPixel, (screen.y - Screen.height / 2f) * unitsPerPixel, 0f);
    }
}
