// Stand-in for NGUI's UICenterOnChild: sits on the scrolled content; CenterOn(t) shifts that content sideways at once so that t stands at world x 0.
// When a UIScrollView above it finishes a drag, it centres the active child nearest to x 0, as NGUI's Recenter does.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    void OnEnable()
    {
        Transform t = transform.parent;
        while (t != null && t.GetComponent<UIScrollView>() == null) t = t.parent;
        if (t != null) t.GetComponent<UIScrollView>().onDragFinished = Recenter;
    }

    public void Recenter()
    {
        Transform nearest = null;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            if (nearest == null || Mathf.Abs(child.position.x) < Mathf.Abs(nearest.position.x)) nearest = child;
        }
        CenterOn(nearest);
    }

    public void CenterOn(Transform target)
    {
        if (target == null) return;
        Vector3 p = transform.position;
        transform.position = new Vector3(p.x - target.position.x, p.y, p.z);
    }
}
